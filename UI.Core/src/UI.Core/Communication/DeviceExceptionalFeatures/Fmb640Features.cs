/*
 * Feature answers for the hardware prefixes in Hardwares, which DeviceFeaturesFactory matches with
 * StartsWith.
 */
using System.Collections.Generic;
using SerialPortWrapper;

namespace UI.Core.Communication.DeviceExceptionalFeatures
{
	public sealed class Fmb640Features : IDeviceFeatures
	{
		public static readonly IReadOnlyCollection<string> Hardwares = new List<string>
		{
			"FMB640",
			"FMC640",
			"FMM640",
			"MCX301"
		};
		
		private readonly DeviceInfo _deviceInfo;

		public Fmb640Features(DeviceInfo deviceInfo)
		{
			_deviceInfo = deviceInfo;
		}

		/// <summary>
		/// True from firmware 0.1.0 upward; firmware 0.0.9 gives false.
		/// </summary>
		public bool Statuses()
			=> _deviceInfo.FirmwareVersion >= new System.Version(0, 1, 0);

		public bool UartBootModeSupported()
			=> false;

		/// <summary>
		/// Builds a new dictionary on each call, so a caller's edits stay local; only UartBootMode
		/// and Gprs have entries.
		/// </summary>
		public Dictionary<LinkType, int> StoreConfigurationTimeouts()
			=> new Dictionary<LinkType, int>
			{
				{LinkType.UartBootMode, 20000},
				{LinkType.Gprs, 30000},
			};
	}
}
