/*
 * Sends the final entry of the shared packet list, the one SendPacketsOperation stops short of,
 * and maps a failed write to a failure carrying the same error.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Connections;
using Jalterex.Firmware.YModem;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal class SendLastPacketOperation : IOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SendLastPacketOperation));

        private readonly Connection _connection;
        private readonly List<PacketBuffer> _packets;

        public SendLastPacketOperation(Connection connection, List<PacketBuffer> packets)
        {
            _connection = connection;
            _packets = packets;
        }

        public async Task<Result> Execute(CancellationToken cancellationToken)
        {
            Log.Debug("--> Sending last packet");
            _connection.ClearBuffer();
            // Index Count - 1: with 5 packets this is index 4; an empty list throws
            // ArgumentOutOfRangeException.
            var packet = _packets[_packets.Count - 1];
            // Uses Ack like the middle packets, whereas the first packet and end-of-transmission
            // use AckWithC.
            var result = await _connection.WritePacket(packet, _connection.Ack, cancellationToken);
            return result.IsFailure ? Result.Fail(result.Error, Log) : Result.Ok();
        }
    }
}
