using System;

namespace Jalterex.Firmware
{
	public enum TransmissionState
	{
		Initializing,
		TransmissionTotalDataCount,
		TransmissionCorruptedDataCount,
		TransmissionValidDataCount,
		TransmissionEnded
	}

	public sealed class TransmissionEventArgs : EventArgs
	{
		/// <summary>
		/// Progress defaults to 0 for states that carry no count.
		/// </summary>
		public TransmissionEventArgs(TransmissionState state, int progress = 0)
		{
			State = state;
			Progress = progress;
		}

		public TransmissionState State { get; }

		public int Progress { get; }
	}
}
