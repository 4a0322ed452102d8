/*
 * Default feature answers for hardware that does not match a 640-type prefix: UART boot mode is
 * supported, and statuses depend on the firmware version.
 */
using System.Collections.Generic;
using SerialPortWrapper;

namespace UI.Core.Communication.DeviceExceptionalFeatures
{
	public sealed class FmbFeatures : IDeviceFeatures
	{
		public const string Name = "FMB";
		
		private readonly DeviceInfo _deviceInfo;

		public FmbFeatures(DeviceInfo deviceInfo)
		{
			_deviceInfo = deviceInfo;
		}

		/// <summary>
		/// Needs firmware 1.0.20 or later; firmware 1.0.19 gives false.
		/// </summary>
		public bool Statuses()
			=> _deviceInfo.FirmwareVersion >= new System.Version(1, 0, 20);

		public bool UartBootModeSupported()
			=> true;

		public Dictionary<LinkType, int> StoreConfigurationTimeouts()
			=> new Dictionary<LinkType, int>
			{
				{LinkType.UartBootMode, 10000},
				{LinkType.Gprs, 30000},
			};
	}
}
