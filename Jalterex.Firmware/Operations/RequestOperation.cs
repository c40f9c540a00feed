using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Connections;
using Jalterex.Firmware.Connections.Interfaces;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    /// <summary>Sends one request and waits for the device's reply: the expected one, or any when none is given.</summary>
    internal abstract class RequestOperation : IOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(RequestOperation));

        private readonly Connection _connection;
        private readonly IRequestPacket _request;
        private readonly string _expectedResponse;
        private readonly string _error;

        protected RequestOperation(Connection connection, IRequestPacket request, string expectedResponse, string error)
        {
            _connection = connection;
            _request = request;
            _expectedResponse = expectedResponse;
            _error = error;
        }

        public async Task<Result> Execute(CancellationToken cancellationToken)
        {
            Log.DebugFormat("--> {0}", GetType().Name);
            _connection.ClearBuffer();
            var result = _expectedResponse == null
                ? await _connection.WritePacket(_request, cancellationToken)
                : await _connection.WritePacket(_request, _expectedResponse, cancellationToken);
            return !result ? Result.Fail(_error, Log) : Result.Ok();
        }
    }
}
