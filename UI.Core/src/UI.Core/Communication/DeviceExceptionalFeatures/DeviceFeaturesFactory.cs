/*
 * Returns Fmb640Features when the hardware version starts with any listed prefix, e.g. "FMC640…";
 * every other version gets FmbFeatures.
 */
using System.Linq;

namespace UI.Core.Communication.DeviceExceptionalFeatures
{
	public class DeviceFeaturesFactory
	{
		public static IDeviceFeatures Create(DeviceInfo deviceInfo)
		{
			if (Fmb640Features.Hardwares.Any(hardware => deviceInfo.HwVersion.StartsWith(hardware)))
			{
				return new Fmb640Features(deviceInfo);
			}

			return new FmbFeatures(deviceInfo);
		}
	}
}
