/*
 * Parses a configuration dump into id/value pairs. The dump has an opening "<...>" tag, "id:value"
 * rows separated by carriage returns and a final "<...>" tag. An expected row count is read from
 * between the last colon in the text and the next carriage return. Null is returned when the tags
 * are missing or out of order, the count is not an integer, or the number of parsed rows differs
 * from the count.
 */
using System;
using System.Collections.Generic;
using SerialPortWrapper.Response;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public class ReadConfigurationResponse : ResponseValueBase<List<ResponseValue>>
	{
		public ReadConfigurationResponse(Byte[] bytes) : base(bytes) { }

		public override Maybe<List<ResponseValue>> GetResponseValues()
		{
			var openStart = ResponseText.IndexOf("<", StringComparison.InvariantCultureIgnoreCase);
			var openEnd = ResponseText.IndexOf(">", StringComparison.InvariantCultureIgnoreCase);
			if (openEnd <= openStart)
			{
				return (List<ResponseValue>)null;
			}

			var closeStart = ResponseText.LastIndexOf("<", StringComparison.InvariantCultureIgnoreCase);
			var closeEnd = ResponseText.LastIndexOf(">", StringComparison.InvariantCultureIgnoreCase);
			if (closeEnd <= closeStart)
			{
				return (List<ResponseValue>)null;
			}

			var countSeparator = ResponseText.LastIndexOf(":", StringComparison.InvariantCultureIgnoreCase);
			// The count must be followed by a carriage return; otherwise IndexOf gives -1 and the
			// reply is rejected.
			var countEnd = ResponseText.IndexOf("\r", countSeparator + 1, StringComparison.InvariantCultureIgnoreCase);
			if (countEnd <= countSeparator)
			{
				return (List<ResponseValue>)null;
			}

			// The closing tag must start after the opening tag ends, so a reply with a single tag
			// fails here.
			if (closeStart <= openEnd)
			{
				return (List<ResponseValue>)null;
			}

			var open = ResponseText.Substring(openStart, openEnd - openStart + 1);
			var close = ResponseText.Substring(closeStart, closeEnd - closeStart + 1);
			var sizeValue = ResponseText.Substring(countSeparator + 1, countEnd - countSeparator - 1);

			var expectedCount = 0;
			if (!int.TryParse(sizeValue, out expectedCount))
			{
				return (List<ResponseValue>)null;
			}

			// For example, "<CFG>\r1:a\r2:b\r<END>:2\r" gives body "\r1:a\r2:b\r", rows "1:a" and
			// "2:b", and a count of 2, so both pairs are returned.
			var body = ResponseText.Substring(openEnd + 1, closeStart - openEnd - 1);
			var bodies = body.Split(new string[] {"\r"}, StringSplitOptions.RemoveEmptyEntries);

			var list = new List<ResponseValue>();
			foreach (var row in bodies)
			{
				var indexBody = row.IndexOf(":", 0, StringComparison.InvariantCultureIgnoreCase);
				// Rows with no colon, or with a leading colon, are skipped but are still counted
				// against expectedCount by being absent, which leads to null.
				if (indexBody >= 1) 
				{
					var id = row.Substring(0, indexBody);
					var value = row.Substring(indexBody + 1);

					list.Add(new ResponseValue(id, value));
				}
			}

			if (list.Count != expectedCount)
			{
				return (List<ResponseValue>) null;
			}

			return list;
		}
	}
}
