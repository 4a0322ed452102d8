/*
 * Reads the count carried by an Ack response, choosing the integer width from the payload length
 * of 1, 2 or 4 bytes. Any other length, or any other response ID, gives false and a count of zero.
 */
using SerialPortWrapper;
using static UI.Core.Helpers.Enums.AdvancedCommand;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	public static class AckResponse
	{
		/// <summary>
		/// Try to parse ack
		/// </summary>
		/// <param name="response"><see cref="AdvancedResponse"/></param>
		public static bool TryParse(AdvancedResponse response, out int responseCount)
		{
			if(response.ResponseId != ResponseId.Ack)
			{
				responseCount = 0;
				return false;
			}

			switch (response.PayloadLength)
			{
				case 1:
					{
						responseCount = response.Payload[0];
						return true;
					}
				// A 2-byte payload is read as an unsigned 16-bit value, so two 0xFF bytes give
				// 65535 rather than -1.
				case 2:
					{
						responseCount = EndianBitConverter.ToUInt16(response.Payload, 0);
						return true;
					}
				case 4:
					{
						responseCount = EndianBitConverter.ToInt32(response.Payload, 0);
						return true;
					}
				default:
					{
						responseCount = 0;
						return false;
					}
			}
		}
	}
}
