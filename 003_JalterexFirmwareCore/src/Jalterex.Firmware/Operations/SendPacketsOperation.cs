using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Connections;
using Jalterex.Firmware.YModem;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal class SendPacketsOperation : IOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SendPacketsOperation));

        private readonly Action<int> _action;
        private readonly Connection _connection;
        private readonly List<PacketBuffer> _packets;

        public SendPacketsOperation(Connection connection, List<PacketBuffer> packets, Action<int> action = null)
        {
            _connection = connection;
            _packets = packets;
            _action = action;
        }

        public async Task<Result> Execute(CancellationToken cancellationToken)
        {
            var packetCount = _packets.Count() - 1;
            for (var i = 1; i < packetCount; i++)
            {
                _connection.ClearBuffer();

                _action?.Invoke((int)((i * 100.0) / packetCount));

                Log.DebugFormat("--> Sending packet {0} - {1}", i, packetCount);
                var result = await _connection.WritePacket(_packets[i], _connection.Ack, cancellationToken);
                if (result.IsFailure)
                    return result;
            }
            return Result.Ok();
        }
    }
}
