// Stands in for the maker's Jalterex.FirmwareUpdater.DeviceType: the kind of device a port flashes.
namespace Jalterex.FirmwareUpdater
{
    public enum DeviceType
    {
        Ble
    }
}
