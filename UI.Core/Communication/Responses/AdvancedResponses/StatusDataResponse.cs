/*
 * Decodes a status payload into a list of id/value pairs. After the leading byte, the payload
 * holds records of a 2-byte parameter id and a 1-byte type code. A string record adds a 1-byte
 * length, and the value bytes follow. ParameterData supplies each record's size and decoding.
 * Parsing stops and returns the entries collected so far when a record is truncated or its type
 * code is unmapped, so callers can receive a partial list.
 */
using System;
using System.Collections.Generic;
using SerialPortWrapper;
using SerialPortWrapper.Response;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	using log4net;
	using System.Reflection;

	internal class StatusDataResponse : AdvancedResponse
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public StatusDataResponse(byte[] bytes) : base(bytes)
		{
		}

		public List<ResponseValue> GetValues()
		{
			var list = new List<ResponseValue>();

			if (Payload.Length == 0)
			{
				return list;
			}

			var status = Payload[0];

			// Starts at 1 to step past the payload's first byte.
			var position = 1;
			while (position < Payload.Length)
			{
				byte[] parameterIdBytes = new byte[2];
				byte[] dataTypeBytes = new byte[1];
				byte[] dynamicDataSizeBytes = new byte[2];

				// At least 3 bytes are needed for the id and type code; with fewer, the trailing
				// bytes are dropped.
				if (position + parameterIdBytes.Length + dataTypeBytes.Length > Payload.Length)
				{
					return list;
				}

				Buffer.BlockCopy(Payload, position, parameterIdBytes, 0, parameterIdBytes.Length);
				position += parameterIdBytes.Length;

				Buffer.BlockCopy(Payload, position, dataTypeBytes, 0, dataTypeBytes.Length);
				position += dataTypeBytes.Length;

				var parameterData = new ParameterData(parameterIdBytes, dataTypeBytes);
				// An unmapped code leaves the record length unknown, so nothing after it can be
				// located.
				if (parameterData.DataType == null && parameterData.DataSize == 0)
				{
					return list;
				}

				var dataSize = parameterData.DataSize;
				// A string's length is one byte after the type code, so strings are at most 255
				// bytes. For example, type 0x10 followed by 0x05 reads the next 5 bytes.
				if (parameterData.DataType == typeof(string))
				{
					if (position + 1 > Payload.Length)
					{
						return list;
					}

					Buffer.BlockCopy(Payload, position, dynamicDataSizeBytes, 0, 1);
					position += 1;

					dataSize = dynamicDataSizeBytes[0];
				}

				// Rejects a value that would run past the end of the payload.
				if (dataSize < 0 || dataSize > Payload.Length - position)
				{
					return list;
				}

				var valueBytes = new byte[dataSize];
				System.Buffer.BlockCopy(Payload, position, valueBytes, 0, dataSize);
				position += dataSize;

				// Example: payload [s, 00, 07, 03, 12, 34] yields one entry, with the id taken
				// from 00 07 and a UInt16 value decoded from 12 34.
				parameterData.UpdateData(valueBytes);
				Log.DebugFormat("id: {0}, type: {1}, bytes: {2}, value: {3}",
					parameterData.ParameterId, parameterData.DataType.Name, BitConverter.ToString(valueBytes), parameterData.Value);

				list.Add(new ResponseValue(parameterData.ParameterId, parameterData.Value));
			}
			return list;
		}
	}
}
