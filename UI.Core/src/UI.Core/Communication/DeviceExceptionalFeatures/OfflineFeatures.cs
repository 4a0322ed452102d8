/*
 * Feature answers that need no DeviceInfo: statuses and UART boot mode are off, and the timeouts
 * match FmbFeatures (10000 and 30000).
 */
using System.Collections.Generic;
using SerialPortWrapper;

namespace UI.Core.Communication.DeviceExceptionalFeatures
{
	public sealed class OfflineFeatures : IDeviceFeatures
	{
		public bool Statuses()
			=> false;

		public bool UartBootModeSupported()
			=> false;

		public Dictionary<LinkType, int> StoreConfigurationTimeouts()
			=> new Dictionary<LinkType, int>
			{
				{LinkType.UartBootMode, 10000},
				{LinkType.Gprs, 30000},
			};
	}
}
