/*
 * Sends each packet between the first and the last of the shared list in order, reporting a
 * percentage before each write and stopping at the first failed write, whose Result is returned as
 * is.
 */
using System;
using System.Collections.Generic;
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

        private readonly Action<int> _progressChanged;
        private readonly Connection _connection;
        private readonly List<PacketBuffer> _packets;

        public SendPacketsOperation(Connection connection, List<PacketBuffer> packets, Action<int> progressChanged = null)
        {
            _connection = connection;
            _packets = packets;
            _progressChanged = progressChanged;
        }

        public async Task<Result> Execute(CancellationToken cancellationToken)
        {
            // Holds Count - 1, the index of the last packet, which the loop excludes; with 5
            // packets it sends indices 1, 2 and 3, and fewer than three packets send nothing and
            // return Ok.
            var packetCount = _packets.Count - 1;
            for (var i = 1; i < packetCount; i++)
            {
                _connection.ClearBuffer();

                // Reported before the write, so with packetCount 4 it gives 25, 50, 75 and never
                // 100.
                _progressChanged?.Invoke((int)((i * 100.0) / packetCount));

                Log.DebugFormat("--> Sending packet {0} - {1}", i, packetCount);
                var result = await _connection.WritePacket(_packets[i], _connection.Ack, cancellationToken);
                if (result.IsFailure)
                    return result;
            }
            return Result.Ok();
        }
    }
}
