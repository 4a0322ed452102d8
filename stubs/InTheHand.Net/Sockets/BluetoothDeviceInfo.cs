// Stands in for 32feet.NET's InTheHand.Net.Sockets.BluetoothDeviceInfo: a device the radio knows of.
using System;
using InTheHand.Net.Bluetooth;

namespace InTheHand.Net.Sockets
{
    public sealed class BluetoothDeviceInfo
    {
        internal BluetoothDeviceInfo(BluetoothAddress deviceAddress, ClassOfDevice classOfDevice, bool authenticated, DateTime lastSeen)
        {
            DeviceAddress = deviceAddress;
            ClassOfDevice = classOfDevice;
            Authenticated = authenticated;
            LastSeen = lastSeen;
        }

        public BluetoothAddress DeviceAddress { get; }

        public ClassOfDevice ClassOfDevice { get; }

        /// <summary>
        /// Paired with this PC.
        /// </summary>
        public bool Authenticated { get; }

        /// <summary>
        /// Local time the device was last found.
        /// </summary>
        public DateTime LastSeen { get; }
    }
}
