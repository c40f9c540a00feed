using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal class ValidationOperation : IOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ValidationOperation));

        private readonly FrameContainer _container;

        public ValidationOperation(FrameContainer container, Device device)
        {
            _container = container;
        }

        public Task<Result> Execute(CancellationToken cancellationToken)
        {
            return TaskEx.FromResult(_container == null ? Result.Fail("Invalid firmware file", Log) : Result.Ok());
        }
    }
}
