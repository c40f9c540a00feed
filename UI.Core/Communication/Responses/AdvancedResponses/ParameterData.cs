/*
 * Holds one typed parameter from a status payload: a 2-byte id and a 1-byte type code given at
 * construction, then a value decoded by UpdateData. The type code drives three switches: DataType
 * maps it to a CLR type, DataSize gives its fixed byte count, and UpdateData selects the decoder.
 * Adding a code means changing all three switches together. Codes 0x00 to 0x09 are numeric, 0x10
 * is a string, and 0x11 is an IPv4 address held as a UInt32. Codes 0x0A to 0x0F and anything above
 * 0x11 are unmapped, giving a null type, size 0 and a null Value.
 */
using System;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	using SerialPortWrapper;

	public class ParameterData 
	{
		private readonly byte[] _parameterId;
		private readonly byte[] _dataType;

		/// <summary>
		/// Keeps the last bytes passed to UpdateData; Value is decoded from these bytes.
		/// </summary>
		private byte[] _data;

		public object Value { get; private set; }

		public ushort ParameterId => EndianBitConverter.ToUInt16(_parameterId);

		/// <summary>
		/// Returns null for an unmapped code, which StatusDataResponse uses to stop parsing.
		/// </summary>
		public Type DataType
		{
			get
			{
				var type = EndianBitConverter.ToByte(_dataType);
				switch (type)
				{
					case 0x00:
						return typeof(Byte);
					case 0x01:
						return typeof(SByte);
					case 0x02:
						return typeof(Int16);
					case 0x03:
						return typeof(UInt16);
					case 0x04:
						return typeof(Int32);
					case 0x05:
						return typeof(UInt32);
					case 0x06:
						return typeof(Int64);
					case 0x07:
						return typeof(UInt64);
					case 0x08:
						return typeof(Single);
					case 0x09:
						return typeof(Double);
					case 0x10:
						return typeof(String);
					case 0x11: //IPv4
						return typeof(UInt32);
					default:
						return null;
				}
			}
		}
		public int DataSize
		{
			get
			{
				var type = EndianBitConverter.ToByte(_dataType);
				switch (type)
				{
					case 0x00: //byte
						return 1;
					case 0x01: //sbyte
						return 1;
					case 0x02: // Int16
						return 2;
					case 0x03: //UInt16
						return 2;
					case 0x04: //Int32
						return 4;
					case 0x05: // UInt32
						return 4;
					case 0x06: //Int64
						return 8;
					case 0x07: //UInt64
						return 8;
					case 0x08: //Single
						return 4;
					case 0x09: //Double
						return 8;
					// A string has no fixed size, so the caller reads its length from the payload
					// instead.
					case 0x10: //String
						return 0;
					case 0x11: //IPv4
						return 4;
					default:
						return 0;
				}
			}
		}

		public ParameterData(byte[] parameterId, byte[] dataType)
		{
			_parameterId = parameterId;
			_dataType = dataType;
		}

		/// <summary>
		/// Stores the bytes and replaces Value by decoding them per type code. For fixed-size codes
		/// the caller passes exactly DataSize bytes, as StatusDataResponse slices them.
		/// </summary>
		public void UpdateData(byte[] data)
		{
			_data = data;
			var type = EndianBitConverter.ToByte(_dataType);
			switch (type)
			{
				case 0x00:
					Value = EndianBitConverter.ToByte(_data);
					break;
				case 0x01:
					Value = EndianBitConverter.ToSByte(_data);
					break;
				case 0x02:
					Value = EndianBitConverter.ToInt16(_data);
					break;
				case 0x03:
					Value = EndianBitConverter.ToUInt16(_data);
					break;
				case 0x04:
					Value = EndianBitConverter.ToInt32(_data);
					break;
				case 0x05:
					Value = EndianBitConverter.ToUInt32(_data);
					break;
				case 0x06:
					Value = EndianBitConverter.ToInt64(_data);
					break;
				case 0x07:
					Value = EndianBitConverter.ToUInt64(_data);
					break;
				case 0x08:
					Value = EndianBitConverter.ToSingle(_data);
					break;
				case 0x09:
					Value = EndianBitConverter.ToDouble(_data);
					break;
				case 0x10:
					Value = EndianBitConverter.ToStringValue(_data);
					break;
				case 0x11: //IPv4
					Value = EndianBitConverter.ToUInt32(_data);
					break;
				// An unmapped code sets Value to null rather than throwing.
				default:
					Value = null;
					break;
			}
		}
	}
}
