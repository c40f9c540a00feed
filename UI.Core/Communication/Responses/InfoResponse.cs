/*
 * Builds DeviceInfo from a reply split on carriage returns. Only rows starting with "cfg_info:"
 * are kept, and each is split at its first colon into key and value. A reply with fewer than two
 * non-empty rows gives null, as does a DeviceInfo that is not Valid.
 */
using System;
using System.Collections.Generic;
using SerialPortWrapper.Response;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public class InfoResponse : ResponseValueBase<DeviceInfo>
	{
		private const string RowStart = @"cfg_info:";

		public InfoResponse(Byte[] bytes) : base(bytes) {}

		public override Maybe<DeviceInfo> GetResponseValues()
		{
			var rows = ResponseText.Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
			if (rows.Length < 2)
			{
				return (DeviceInfo) null;
			}

			var rowValues = new List<ResponseValue>();
			foreach(var row in rows)
			{
				if (!row.StartsWith(RowStart, StringComparison.Ordinal))
				{
					continue;
				}

				var clearText = row.Substring(RowStart.Length); // removes the "cfg_info:" ... 
				var index = clearText.IndexOf(":", 0);
				// Skips rows with no colon or an empty key. For example, "cfg_info:fw:1.2:3" gives
				// key "fw" and value "1.2:3", because only the first colon splits.
				if (index < 1) {
					continue;
				}

				var key = clearText.Substring(0, index);
				var value = clearText.Substring(index + 1);
				if (string.IsNullOrEmpty(key)) 
				{
					continue;
				}

				rowValues.Add(new ResponseValue(key, value));
			}

			var info = new DeviceInfo(rowValues);
			return info.Valid ? info : null;
		}
	}
}
