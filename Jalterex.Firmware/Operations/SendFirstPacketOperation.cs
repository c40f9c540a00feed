/*
 * Sends the packet at index 0 of the shared packet list. SendPacketsOperation starts at index 1
 * and SendLastPacketOperation takes the final entry, so together they cover the list.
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
    internal class SendFirstPacketOperation : IOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SendFirstPacketOperation));

        private readonly Connection _connection;
        private readonly List<PacketBuffer> _packets;

        public SendFirstPacketOperation(Connection connection, List<PacketBuffer> packets)
        {
            _connection = connection;
            _packets = packets;
        }

        public async Task<Result> Execute(CancellationToken cancellationToken)
        {
            Log.Debug("--> Sending first packet");
            _connection.ClearBuffer();
            // An empty list throws here; with a single packet this is the same entry the
            // last-packet operation sends.
            var packet = _packets[0];
            // Passes the connection's AckWithC, not the Ack used for the middle and last packets.
            var result = await _connection.WritePacket(packet, _connection.AckWithC, cancellationToken);
            return result.IsFailure ? Result.Fail(result.Error, Log) : Result.Ok();
        }
    }
}
