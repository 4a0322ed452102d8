/*
 * Immutable firmware update report for one port; the shorter constructors fix the state, so
 * callers pass only the data that state needs.
 */
using System;
using UI.Core.Conventions;

namespace UI.Core.Communication.Events
{
	public sealed class FirmwareUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// Error report: state Error and a transmitted count of 0.
		/// </summary>
		public FirmwareUpdatedEventArgs(string portName, string error)
			: this(portName, FirmwareUpdateState.Error, 0, error)
		{
		}

		/// <summary>
		/// Progress report: state Transmiting with the transmitted count and a null Error.
		/// </summary>
		public FirmwareUpdatedEventArgs(string portName, int transmited)
			: this(portName, FirmwareUpdateState.Transmiting, transmited, null)
		{
		}

		public FirmwareUpdatedEventArgs(string portName, FirmwareUpdateState state, int transmited = 0, string error = null)
		{
			PortName = portName;
			State = state;
			Transmited = transmited;
			Error = error;
		}

		public string PortName { get; }

		public FirmwareUpdateState State { get; }

		public int Transmited { get; }
		
		public string Error { get; }
	}
}
