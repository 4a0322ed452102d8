/*
 * Finds the first line containing <SECSTAT>, matched case-insensitively, and builds a KeywordInfo
 * from the text after the tag. That text must split into exactly five non-empty comma-separated
 * fields; otherwise the result is null.
 */
using System;
using SerialPortWrapper;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public static class KeywordResponse
	{
		//+RESP:<DEVICE_TYPE>,<FIRMWARE_VER>,<BOOTLOADER_VER>,<HW_VER>,<AUTHOR>,<SECSTAT>,ON|OFF,<DEVICE_UPTIME>\r\n
		public static Maybe<KeywordInfo> GetResponseValues(Response responseBase)
		{
			var lines = responseBase.Text.Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length < 1)
			{
				return null;
			}

			const string rowStart = "<SECSTAT>";
			foreach (var line in lines)
			{
				int valueRowStart = line.IndexOf(rowStart, StringComparison.OrdinalIgnoreCase);

				if (valueRowStart < 0)
				{
					continue;
				}

				valueRowStart = (valueRowStart + rowStart.Length);
				var rowValues = line.Substring(valueRowStart);

				// The first line that contains the tag decides the result: if it fails, later
				// lines are not tried.
				if (string.IsNullOrEmpty(rowValues))
				{
					return null;
				}

				// RemoveEmptyEntries drops blank fields, so "a,,b,c,d,e" yields five fields and
				// passes, while a blank field in a five-field line lowers the count and is
				// rejected.
				var valueList = rowValues.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
				if (valueList.Length != 5)
				{
					return null;
				}

				return new KeywordInfo(valueList);
			}

			return null;
		}
	}
}
