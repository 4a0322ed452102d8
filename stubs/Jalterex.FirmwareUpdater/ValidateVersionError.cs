// Stands in for the maker's Jalterex.FirmwareUpdater.ValidateVersionError: why an image is refused for a device.
namespace Jalterex.FirmwareUpdater
{
    public enum ValidateVersionError
    {
        Canceled,
        IMEI,
        FwNotMatch,
        FwMustBeExtended,
        Version,
        DeviceId,
        SpecId
    }
}
