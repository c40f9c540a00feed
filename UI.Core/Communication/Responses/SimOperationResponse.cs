/*
 * Reads only the first non-empty row of a SIM PIN operation reply, expected as
 * "<SIMPIN_OP_RESULT>:a,b". SimOperationInfo is built from the two comma-separated fields, and any
 * other shape gives null.
 */
using System;
using SerialPortWrapper.Response;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public class SimOperationResponse : ResponseValueBase<SimOperationInfo>
	{
		private const string RowStart = @"cfg_info:";

		public SimOperationResponse(Byte[] bytes) : base(bytes) { }

		public override Maybe<SimOperationInfo> GetResponseValues()
		{
			var rows = ResponseText.Split(new string[] {"\r"}, StringSplitOptions.RemoveEmptyEntries);
			if (rows.Length < 1)
			{
				return (SimOperationInfo) null;
			}

			// The row is split on every colon, so a value containing a colon produces more than
			// two parts and is rejected.
			var row = rows[0].Split(new string[] {":"}, StringSplitOptions.RemoveEmptyEntries);
			if (row.Length != 2)
			{
				return (SimOperationInfo) null;
			}

			// The tag comparison ignores case.
			if (!string.Equals(row[0], "<SIMPIN_OP_RESULT>", StringComparison.InvariantCultureIgnoreCase))
			{
				return (SimOperationInfo) null;
			}

			var rowValues = row[1].Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
			if (rowValues.Length != 2)
			{
				return (SimOperationInfo) null;
			}

			var info = new SimOperationInfo(rowValues[0], rowValues[1]);
			return info;
		}
	}
}
