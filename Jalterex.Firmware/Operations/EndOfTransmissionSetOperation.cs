/*
 * Sends the end-of-transmission request over the connection and turns the write outcome into a
 * Result, failing with a fixed message when the write does not succeed.
 */
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Connections;
using Jalterex.Firmware.Connections.Requests;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal class EndOfTransmissionSetOperation : IOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(EndOfTransmissionSetOperation));

        private readonly Connection _connection;

        public EndOfTransmissionSetOperation(Connection connection)
        {
            _connection = connection;
        }

        public async Task<Result> Execute(CancellationToken cancellationToken)
        {
            Log.Debug("--> Initiating transmission end");
            // Empties the connection buffer first so nothing left from earlier packets sits ahead
            // of the reply to this request.
            _connection.ClearBuffer();
            var result = await _connection.WritePacket(new EndOfTransmissionSetRequest(), _connection.AckWithC, cancellationToken);
            return !result ? Result.Fail("End of transmission failed", Log) : Result.Ok();
        }
    }
}
