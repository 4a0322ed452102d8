// Stands in for the tracker device: a classic Bluetooth device its Bluetooth module can see or is paired with.
namespace DeviceStandIn
{
    public sealed class BluetoothDevice
    {
        public BluetoothDevice(string address, string name, string pin)
        {
            Address = address;
            Name = name;
            Pin = pin;
        }

        // Twelve hex digits.
        public string Address { get; }

        public string Name { get; }

        // The PIN the device expects when paired with.
        public string Pin { get; }
    }
}
