using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	/// <summary>
	/// A response frame of the advanced (binary) protocol.
	/// </summary>
	public interface IAdvancedResponse
	{
		/// <summary>
		/// Validators and parsers check this before reading the payload.
		/// </summary>
		AdvancedCommand.ResponseId ResponseId { get; }

		ushort PayloadLength { get; }

		byte[] Payload { get; }
	}
}
