/*
 * Extracts two 16-bit counts, bad then valid, from the first four payload bytes of a RecordsCount
 * response. A wrong ID, or a payload under four bytes, gives false and zeros.
 */
using SerialPortWrapper;
using static UI.Core.Helpers.Enums.AdvancedCommand;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	public static class RecordsCountResponse
	{
		public static bool TryParse(AdvancedResponse response, out short bad, out short valid)
		{
			if (response.ResponseId != ResponseId.RecordsCount || response.Payload.Length < 4)
			{
				bad = 0;
				valid = 0;
				return false;
			}

			bad = EndianBitConverter.ToInt16(response.Payload, 0);
			valid = EndianBitConverter.ToInt16(response.Payload, 2);

			return true;
		}
	}
}
