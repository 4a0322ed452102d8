// Stands in for the maker's Jalterex.FirmwareUpdater.ValidateVersionOperator: checks that an image fits the device.
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
    public static class ValidateVersionOperator
    {
        public static Task ValidateVersionAsync(Port port, Device device, FrameContainer container, int timeout, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw new ValidateVersionException(ValidateVersionError.Canceled);
            }

            if (container.DeviceId != device.HardwareVersion && !container.Devices.Contains(device.HardwareVersion))
            {
                throw new ValidateVersionException(ValidateVersionError.DeviceId);
            }

            if (container.SpecId != device.SpecId)
            {
                throw new ValidateVersionException(ValidateVersionError.SpecId);
            }

            if (container.Firmwares.Count > 0 && !container.Firmwares.Contains(device.FirmwareVersion))
            {
                throw new ValidateVersionException(ValidateVersionError.FwNotMatch);
            }

            if (container.Version <= device.FirmwareVersion)
            {
                throw new ValidateVersionException(ValidateVersionError.Version);
            }

            return Task.CompletedTask;
        }
    }
}
