// Stands in for the maker's Jalterex.FirmwareUpdater.PortFactory: makes the port a device is flashed over.
namespace Jalterex.FirmwareUpdater
{
    public sealed class PortFactory
    {
        public static PortFactory Default { get; } = new PortFactory();

        public Port Create(string address, DeviceType deviceType)
        {
            return new Port(address);
        }
    }
}
