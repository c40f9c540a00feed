/*
 * Parses a connect reply into DeviceInfo. The reply has an opening tag, whitespace-terminated
 * "key:value" lines and a closing tag. The outer regex isolates the parameter block, and the body
 * regex then takes each key (word characters) and its value (word characters, dots, commas and
 * whitespace, possibly empty). A null DeviceInfo is returned when no pair is found.
 */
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
		/// <summary>
		/// Each pair must end in whitespace, so the last parameter needs a trailing space or
		/// newline before the closing tag.
		/// </summary>
		private const string BodyRegexString = "(?<key>((\\w+))):(?<value>(((\\w|\\.|\\,|\\s)+)?))\\s+";

		public ConnectResponse(Byte[] bytes) : base(bytes) {}

		public override Maybe<DeviceInfo> GetResponseValues()
		{
			var regex = new Regex(ResponseRegexString, RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
			var m = regex.Match(ResponseText);

			var open = m.Groups["open"].Value;
			var parameters = m.Groups["params"].Value;
			var close = m.Groups["close"].Value;

			var bodyRegex = new Regex(BodyRegexString, RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
			// A failed outer match leaves the params group as an empty string, which also ends in
			// the null result here.
			var bodyMatches = bodyRegex.Matches(parameters);
			if (bodyMatches.Count == 0)
			{
				return (DeviceInfo)null;
			}

			var key = String.Empty;
			var value = String.Empty;

			var list = new List<ResponseValue>();
			foreach(Match match in bodyMatches)
			{
				key = match.Groups["key"].Value;
				value = match.Groups["value"].Value;

				list.Add(new ResponseValue(key, value));
			}
			var result = new DeviceInfo(list);
			return result;
		}
	}
}
