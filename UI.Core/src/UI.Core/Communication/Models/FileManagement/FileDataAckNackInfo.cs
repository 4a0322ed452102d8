namespace UI.Core.Communication.Models.FileManagement
{
	/// <summary>
	/// Holds an ack/nack return code and the number of the packet to resend. Both values are fixed
	/// after construction.
	/// </summary>
	public class FileDataAckNackInfo
	{
		#region Properties

		/// <summary>
		/// Return code
		/// </summary>
		public byte ReturnCode { get; private set; }

		/// <summary>
		/// Packet number
		/// </summary>
		public int PacketNumberToResend { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for <see cref="FileDataAckNackInfo"/>
		/// </summary>
		public FileDataAckNackInfo(byte returnCode, int packetNumberToResend)
		{
			PacketNumberToResend = packetNumberToResend;
			ReturnCode = returnCode;
		}

		#endregion Constructors
	}
}
