/*
 * Parses a <BTCMDRES> text reply into comma-separated fields: a command code, a result type and
 * the rest. Depending on that pair, it builds a scan state, a pairing passcode, a device list or a
 * default info object. A reply without the prefix, with fewer than three fields, or with
 * non-numeric first or second fields returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SerialPortWrapper;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
	public static class BluetoothControlResponse
	{
		//+RESP:<BTCMDRES>XXXX\r\n
		public static Maybe<BluetoothControlInfo> GetResponseValues(Response responseBase)
		{
			if (!responseBase.Text.StartsWith("<BTCMDRES>"))
			{
				return null;
			}

			var valueList = responseBase.Text.Replace("<BTCMDRES>", "")
				.Replace("\r", "")
				.Split(new[] { "," }, StringSplitOptions.None);

			if (valueList.Length < 3)
			{
				return null;
			}

			if (!int.TryParse(valueList[0], out var command))
			{
				return null;
			}

			if (!int.TryParse(valueList[1], out var resultType))
			{
				return null;
			}

			//SCAN resp
			if (command == (int)BTCmd.SCAN && resultType == (int)BTCmdResType.RES)
			{
				return new BluetoothControlInfoScanState(command, resultType, (string.Equals(valueList[2], "1", StringComparison.Ordinal)));
			}

			//PIN resp
			if (command == (int)BTCmd.PIN && resultType == (int)BTCmdResType.RESPAIR)
			{
				if (!int.TryParse(valueList[2], out var passCode))
				{
					return null;
				}

				return new BluetoothControlInfoPairingState(command, resultType, passCode);
			}

			//LIST resp
			if (command == (int)BTCmd.LIST)
			{
				if (resultType == (int)BTCmdResType.NO_SEC4 || resultType == (int)BTCmdResType.YES_SEC4)
				{
					if (valueList.Length > 3)
					{
						var deviceList = new BluetoothControlInfoDevList(command, resultType);
						// Device entries begin at field 3 as address and name pairs: i=2 reads
						// fields 3 and 4, i=3 reads fields 5 and 6, and so on up to i=11. At most
						// ten pairs are read, and a trailing address with no name field is not
						// read.
						for (var i = 2; i < 12 && i * 2 < valueList.Length; i++)
						{
							var address = valueList[(i * 2) - 1];

							//only add parsed not empty addresses. e.g. 000000000000
							if (address.All(x => x == '0'))
							{
								continue;
							}

							//workaround for 000000000000 aaaa address where no name
							var name = string.IsNullOrEmpty(valueList[(i * 2)]) ? address : valueList[(i * 2)];

							deviceList.List.Add(address, name);
						}
						return deviceList;
					}
				}
			}

			// A LIST reply with another result type or with no pairs falls through to here, as
			// does any unmatched command. The third field counts as true only when it is exactly
			// "1".
			return new BluetoothControlInfoDefault(command, resultType, (string.Equals(valueList[2], "1", StringComparison.Ordinal)));
		}
	}
}
