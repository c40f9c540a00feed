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
			var x = ResponseText.IndexOf("<", StringComparison.InvariantCultureIgnoreCase);
			var y = ResponseText.IndexOf(">", StringComparison.InvariantCultureIgnoreCase);
			if (y <= x)
			{
				return (List<ResponseValue>)null;
			}

			var x1 = ResponseText.LastIndexOf("<", StringComparison.InvariantCultureIgnoreCase);
			var y1 = ResponseText.LastIndexOf(">", StringComparison.InvariantCultureIgnoreCase);
			if (y1 <= x1)
			{
				return (List<ResponseValue>)null;
			}

			var x2 = ResponseText.LastIndexOf(":", StringComparison.InvariantCultureIgnoreCase);
			var y2 = ResponseText.IndexOf("\r", x2 + 1, StringComparison.InvariantCultureIgnoreCase);
			if (y2 <= x2)
			{
				return (List<ResponseValue>)null;
			}

			if (x1 <= y)
			{
				return (List<ResponseValue>)null;
			}

			var open = ResponseText.Substring(x, y - x + 1);
			var close = ResponseText.Substring(x1, y1 - x1 + 1);
			var sizeValue = ResponseText.Substring(x2 + 1, y2 - x2 - 1);

			var indexEnd = 0;
			if (!int.TryParse(sizeValue, out indexEnd))
			{
				return (List<ResponseValue>)null;
			}

			var body = ResponseText.Substring(y + 1, x1 - y - 1);
			var bodies = body.Split(new string[] {"\r"}, StringSplitOptions.RemoveEmptyEntries);

			var list = new List<ResponseValue>();
			foreach (var body1 in bodies)
			{
				var indexBody = body1.IndexOf(":", 0, StringComparison.InvariantCultureIgnoreCase);
				if (indexBody >= 1) 
				{
					var id = body1.Substring(0, indexBody);
					var value = body1.Substring(indexBody + 1);

					list.Add(new ResponseValue(id, value));
				}
			}

			if (list.Count != indexEnd)
			{
				return (List<ResponseValue>) null;
			}

			return (Maybe<List<ResponseValue>>) list;
		}
	}
}
