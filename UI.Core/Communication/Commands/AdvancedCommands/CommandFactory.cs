/*
 * Builds binary AdvancedCommand frames and converts between enums and bytes. CreateCommand takes a
 * request number from a counter shared by all calls, encodes the ids and the payload length to
 * bytes, and appends a CRC-16 over everything except the protocol id. EnumExtensions turns an enum
 * value into big-endian bytes from its hex text, and turns plain integers back into enums.
 */
using System;
using System.Linq;
using SerialPortWrapper;
using Jalterex.Functional;

namespace UI.Core.Communication.Commands.AdvancedCommands
{
    internal static class CommandFactory
    {
        /// <summary>
        /// Static and shared by every call; it is incremented before use, so the first command gets
        /// request id 1 and each later command gets the next number.
        /// </summary>
        private static int _requestId;

        public static Maybe<AdvancedCommand> CreateCommand(ProtocolId protocolId, CommandId commandId,
            byte[] payloadBytes)
        {
            // A payload longer than 65535 bytes cannot be counted in the 16-bit length field, so
            // no command is made. A null payload throws here.
            if (payloadBytes.Length > UInt16.MaxValue)
            {
                return (AdvancedCommand) null;
            }

            _requestId++;
            byte[] protocolIdBytes = protocolId.Value();
            byte[] requestIdBytes = EndianBitConverter.GetBytes(_requestId);
            byte[] commandIdBytes = commandId.Value().ToArray();
            byte[] payloadLengthBytes = EndianBitConverter.GetBytes((UInt16)payloadBytes.Length);

            // The protocol id is not part of the checksum. The CRC covers the request id, command
            // id, length and payload, in frame order.
            byte[] totalContent =
                requestIdBytes.Concat(commandIdBytes).Concat(payloadLengthBytes).Concat(payloadBytes).ToArray();
            byte[] crcBytes = EndianBitConverter.GetBytes(Crc16.ComputeChecksum(totalContent));

            return new AdvancedCommand(protocolIdBytes, requestIdBytes, commandIdBytes, payloadLengthBytes, payloadBytes,
                crcBytes);
        }
    }

    public static class EnumExtensions
    {
        public static byte[] Value(this Enum enumValue)
        {
            // The X format pads to the width of the enum's underlying type. For example, an
            // int-backed value 0x0102 gives "00000102", which is read two digits at a time into
            // the bytes 00 00 01 02.
            string hex = enumValue.ToString("X");
            byte[] bytes = Enumerable.Range(0, hex.Length)
                .Where(x => x%2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
            return bytes;
        }

        public static T GetEnum<T>(this uint value) where T : struct
        {
            // Enum.ToObject throws ArgumentException when T is not an enum, even though the struct
            // constraint allows it; numbers with no named member still convert.
            return (T) Enum.ToObject(typeof (T), value);
        }

        public static T GetEnum<T>(this ushort value) where T : struct
        {
            return (T) Enum.ToObject(typeof (T), value);
        }
    }
}
