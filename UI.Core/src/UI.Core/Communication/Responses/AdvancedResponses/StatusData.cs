namespace UI.Core.Communication.Responses.AdvancedResponses
{
	/// <summary>
	/// Status data structure
	/// </summary>
	public struct StatusData
	{
		/// <summary>
		/// Converted value
		/// </summary>
		public object ConvertedValue { get; set; }

		/// <summary>
		/// Array of bytes
		/// </summary>
		public byte[] ByteValue { get; set; }
	}
}
