// Stands in for the tracker device: a Bluetooth Low Energy device it can discover, with its services.
using System.Collections.Generic;

namespace DeviceStandIn
{
    public sealed class BleDevice
    {
        public BleDevice(byte[] address, string name, sbyte rssi, params string[] services)
        {
            Address = address;
            Name = name;
            Rssi = rssi;
            Services = new List<string>(services);
        }

        // Six bytes.
        public byte[] Address { get; }

        public string Name { get; }

        public sbyte Rssi { get; }

        // Service UUIDs.
        public List<string> Services { get; }
    }
}
