using System;

namespace Jalterex.Firmware
{
	public sealed class FirmwareConfiguration
	{
		public string FilePath { get; }

		public string IMEI { get; }

		public Version FirmwareVersion { get; set; }

		public bool SupportXimMinification { get; set; }

		/// <summary>
		/// Path and IMEI are fixed once constructed, while version and minification flag stay
		/// settable; nothing is validated.
		/// </summary>
		public FirmwareConfiguration(string path, string imei, Version firmwareVersion, bool supportXimMinification)
		{
			FilePath = path;
			IMEI = imei;
			FirmwareVersion = firmwareVersion;
			SupportXimMinification = supportXimMinification;
		}
	}
}
