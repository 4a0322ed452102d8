/*
 * Parses three kinds of text reply. ReadConfigurationResponse takes the ident:value lines between
 * the first <...> header and the last <...> footer, and keeps them only when their number equals
 * the count after the last colon. SetParametersResponse and StoreConfigurationResponse each take
 * the digits after the first <word>: tag.
 */
using System;
using System.Collections.Generic;
using SerialPortWrapper;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public static class ReadConfigurationResponse
	{
		public static Maybe<List<ResponseValue>> GetResponseValues(Response responseBase)
		{
			var arrayBegin = responseBase.Text.IndexOf('<');
			var arrayEnd = responseBase.Text.IndexOf('>');
			// IndexOf returns -1 for a missing bracket, so text with no '>' fails here.
			if (arrayEnd <= arrayBegin)
			{
				return null;
			}

			var footerBegin = responseBase.Text.LastIndexOf('<');
			var footerEnd = responseBase.Text.LastIndexOf('>');
			if (footerEnd <= footerBegin)
			{
				return null;
			}

			var separatorIndex = responseBase.Text.LastIndexOf(':');
			if (separatorIndex < 0)
			{
				return null;
			}

			// The expected count is the text after the last colon up to the next carriage return,
			// for example "...:12\r" gives 12. With no carriage return after that colon, the reply
			// is rejected.
			var endOfLine = responseBase.Text.IndexOf('\r', separatorIndex);
			if (endOfLine <= separatorIndex)
			{
				return null;
			}

			// The footer must start after the header ends, which leaves the body between them.
			if (footerBegin <= arrayEnd)
			{
				return null;
			}

			if (!int.TryParse(responseBase.Text.Substring(separatorIndex + 1, endOfLine - separatorIndex - 1), out var count))
			{
				return null;
			}

			var lines = responseBase.Text.Substring(arrayEnd + 1, footerBegin - arrayEnd - 1).Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);

			var returnList = new List<ResponseValue>();

			foreach (var line in lines)
			{
				var position = line.IndexOf(':', 0);
				// Lines with no colon, or starting with one, are skipped, yet the count must still
				// match the lines that were kept.
				if (position < 1)
				{
					continue;
				}

				var ident = line.Substring(0, position);
				var value = line.Substring(position + 1);

				returnList.Add(new ResponseValue(ident, value));
			}

			// A mismatch, for example a count of 12 with 11 parsed lines, discards the whole
			// result.
			if (returnList.Count != count)
			{
				return null;
			}

			return returnList;
		}

	}
	public static class SetParametersResponse
	{
		private const string ResponseRegexString = @"(?<open>(<\w+>)):(?<value>(\d+))";

		public static List<ResponseValue> GetResponseValues(Response responseBase)
		{
			var re = new System.Text.RegularExpressions.Regex(ResponseRegexString, System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
			
			var match = re.Match(responseBase.Text);
			var returnList = new List<ResponseValue>();

			// Match success is not checked: on a failed match the group value is an empty string,
			// and a single entry with that empty value is returned.
			var value = match.Groups["value"].Value;

			returnList.Add(new ResponseValue(0, value));

			return returnList;
		}

	}
	public static class StoreConfigurationResponse
	{
		private const string ResponseRegexString = @"(?<open>(<\w+>)):(?<value>(\d+))";

		public static Maybe<List<ResponseValue>> GetResponseValues(Response responseBase)
		{
			var re = new System.Text.RegularExpressions.Regex(ResponseRegexString, System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

			var match = re.Match(responseBase.Text);
			// Unlike the set-parameters parser, a reply with no <word>:digits match returns null.
			if (!match.Success)
			{
				return null;
			}

			var returnList = new List<ResponseValue>();

			var value = match.Groups["value"].Value;

			returnList.Add(new ResponseValue(0, value));

			return returnList;
		}

	}
}
