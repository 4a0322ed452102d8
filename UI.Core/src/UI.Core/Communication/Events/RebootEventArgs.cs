/*
 * Carries one DeviceRebootState for a device reboot event.
 */
using System;

namespace UI.Core.Communication.Events
{
	public sealed class RebootEventArgs : EventArgs
	{
		public RebootEventArgs(DeviceRebootState state)
		{
			State = state;
		}

		public DeviceRebootState State { get; }
	}
}
