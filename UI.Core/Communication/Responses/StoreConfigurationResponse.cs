/*
 * Returns the digits following the first "<TAG>:" in a store-configuration reply as a single-item
 * list under id 0. A reply without that pattern gives null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SerialPortWrapper.Response;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public class StoreConfigurationResponse : ResponseValueBase<List<ResponseValue>>
	{
		private const string ResponseRegexString = "(?<open>(<\\w+>)):(?<value>(\\d+))";

		public StoreConfigurationResponse(Byte[] bytes) : base(bytes) { }

		public override Maybe<List<ResponseValue>> GetResponseValues()
		{
			var regex = new Regex(ResponseRegexString, RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
			var m = regex.Match(ResponseText);
			if (!m.Success)
			{
				return (List<ResponseValue>)null;
			}

			var list = new List<ResponseValue>();
			var open = m.Groups["open"].Value;
			var value = m.Groups["value"].Value;
			// The number is kept as a string, unparsed.
			list.Add(new ResponseValue(0, value));

			return list;
		}
	}
}
