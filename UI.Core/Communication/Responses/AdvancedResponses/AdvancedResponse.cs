/*
 * Splits a raw advanced-protocol frame into fixed fields: a 4-byte protocol id at offset 0, a
 * 4-byte request id at 4, a 2-byte command id at 8 and a 2-byte payload length at 10. The payload
 * starts at offset 12, and a 2-byte CRC fills the last two bytes. The constructor copies these
 * slices once, and the typed properties convert them through EndianBitConverter on each read.
 * IsValid recomputes a CRC-16 over the request id, command id, length and payload; the protocol id
 * is left out of the checksum.
 */
using System.Linq;
using SerialPortWrapper;
using SerialPortWrapper.Response;
using UI.Core.Communication.Commands.AdvancedCommands;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	internal class AdvancedResponse : ResponseBase
	{
		public ProtocolId ProtocolId => (ProtocolId)EndianBitConverter.ToUInt32(_protocolIdBytes);

		public byte[] RequestId => _requestIdBytes;

		public CommandId CommandId => (CommandId)EndianBitConverter.ToUInt16(_commandIdBytes);

		public ushort PayloadLength => EndianBitConverter.ToUInt16(_payloadLengthBytes);

		public byte[] Payload { get; private set; }

		public ushort Crc => EndianBitConverter.ToUInt16(_crcBytes);

		public bool IsValid
		{
			get
			{
				byte[] computingBytes = _requestIdBytes.Concat(_commandIdBytes).Concat(_payloadLengthBytes).Concat(Payload).ToArray();
				var computedCrc = Crc16.ComputeChecksum(computingBytes);

				return Crc == computedCrc;
			}
		}

		/// <summary>
		/// Both the declared length and the bytes actually copied must be non-zero, so a truncated
		/// frame reports no data.
		/// </summary>
		public bool HaveData => PayloadLength > 0 && Payload.Length > 0;

		readonly byte[] _protocolIdBytes = new byte[4];

		readonly byte[] _requestIdBytes = new byte[4];

		readonly byte[] _commandIdBytes = new byte[2];

		readonly byte[] _payloadLengthBytes = new byte[2];

		readonly byte[] _crcBytes = new byte[2];

		public AdvancedResponse(byte[] bytes) : base(bytes)
		{
			System.Buffer.BlockCopy(Bytes, 0, _protocolIdBytes, 0, 4);
			System.Buffer.BlockCopy(Bytes, 4, _requestIdBytes, 0, 4);
			System.Buffer.BlockCopy(Bytes, 8, _commandIdBytes, 0, 2);
			System.Buffer.BlockCopy(Bytes, 10, _payloadLengthBytes, 0, 2);

			// The declared length is capped by the bytes between the 12-byte header and the 2-byte
			// CRC. For example, a 20-byte frame declaring 10 gives min(10, 6) = 6; frames of 14
			// bytes or fewer give an empty payload.
			var payloadLength = System.Math.Min((int)PayloadLength, System.Math.Max(0, Bytes.Length - 14));
			Payload = new byte[payloadLength];
			System.Buffer.BlockCopy(Bytes, 12, Payload, 0, payloadLength);

			// The CRC always comes from the last two bytes, whatever length is declared.
			System.Buffer.BlockCopy(Bytes, Bytes.Length - 2, _crcBytes, 0, 2);
		}
	}
}
