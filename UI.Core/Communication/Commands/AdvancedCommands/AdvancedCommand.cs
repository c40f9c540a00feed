/*
 * Holds one binary frame as its six parts and gives the base class their concatenation in a fixed
 * order: protocol id, request id, command id, payload length, payload, then CRC.
 */
using System.Linq;
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.AdvancedCommands
{
    public class AdvancedCommand : CommandBase
    {
        public byte[] ProtocolId { get; set; }
        public byte[] RequestId { get; set; }
        public byte[] CommandId { get; set; }
        public byte[] PayloadLength { get; set; }
        public byte[] PayloadBytes { get; set; }
        public byte[] Crc { get; set; }

        /// <summary>
        /// Every argument must be non-null, because Enumerable.Concat throws on null. ToArray
        /// builds a fresh array, so reassigning these properties later does not change the bytes
        /// already given to the base.
        /// </summary>
        public AdvancedCommand(byte[] protocolId, byte[] requestId, byte[] commandId, byte[] payloadLength,
            byte[] payloadBytes,
            byte[] crc) : base(
                protocolId.Concat(requestId).Concat(commandId).Concat(payloadLength).Concat(payloadBytes).Concat(crc)
                    .ToArray())
        {
            ProtocolId = protocolId;
            RequestId = requestId;
            CommandId = commandId;
            PayloadLength = payloadLength;
            PayloadBytes = payloadBytes;
            Crc = crc;
        }
    }
}
