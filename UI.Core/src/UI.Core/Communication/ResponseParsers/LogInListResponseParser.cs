/*
 * Reads one UInt64 from the start of each byte array with EndianBitConverter, keeping the input
 * order; empty input gives an empty collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SerialPortWrapper;

namespace UI.Core.Communication.ResponseParsers
{
	public class LogInListResponseParser : ILogInListResponseParser
	{
		public ICollection<ulong> ParseIds(IEnumerable<byte[]> ids)
		{
			var parsedIds = new Collection<ulong>();
			foreach (byte[] id in ids)
			{
				var parsedId = EndianBitConverter.ToUInt64(id, 0);
				parsedIds.Add(parsedId);
			}

			return parsedIds;
		}
	}
}
