using System.Collections.Generic;

namespace UI.Core.Communication.ResponseParsers
{
	public interface ILogInListResponseParser
	{
		/// <summary>
		/// Turns each raw id byte array into one ulong id.
		/// </summary>
		ICollection<ulong> ParseIds(IEnumerable<byte[]> ids);
	}
}
