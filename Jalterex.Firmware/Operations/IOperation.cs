using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal interface IOperation
    {
        Task<Result> Execute(CancellationToken cancellationToken);
    }

    internal interface IOperation<T> : IOperation
    {
        new Task<Result<T>> Execute(CancellationToken cancellationToken);
    }
}
