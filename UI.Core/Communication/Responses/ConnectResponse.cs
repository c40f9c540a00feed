using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SerialPortWrapper.Response;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public class ConnectResponse : ResponseValueBase<DeviceInfo>
	{
		private const string ResponseRegexString = "(?<open>(<\\w+>))\\s+(?<params>((\\w+:(.+)?)\\s+))+(?<close>(<\\w+>))";
		private const string BodyRegexString = "(?<key>((\\w+))):(?<value>(((\\w|\\.|\\,|\\s)+)?))\\s+";

		public ConnectResponse(Byte[] bytes) : base(bytes) {}

		public override Maybe<DeviceInfo> GetResponseValues()
		{
			var regex = new Regex(ResponseRegexString, RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
			var m = regex.Match(ResponseText);

			var open = m.Groups["open"].Value;
			var parameters = m.Groups["params"].Value;
			var close = m.Groups["close"].Value;

			var regex1 = new Regex(BodyRegexString, RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
			var m1 = regex1.Matches(parameters);
			if (m1.Count == 0)
			{
				return (DeviceInfo)null;
			}

			var open1 = String.Empty;
			var body1 = String.Empty;

			var list = new List<ResponseValue>();
			foreach(Match mm in m1)
			{
				open1 = mm.Groups["key"].Value;
				body1 = mm.Groups["value"].Value;

				list.Add(new ResponseValue(open1, body1));
			}
			var result = new DeviceInfo(list);
			return result;
		}
	}
}
