// Stands in for 32feet.NET's InTheHand.Net.Bluetooth.DiscoverDevicesEventArgs: devices found by a discovery, or its error.
using System;
using System.ComponentModel;
using InTheHand.Net.Sockets;

namespace InTheHand.Net.Bluetooth
{
    public class DiscoverDevicesEventArgs : AsyncCompletedEventArgs
    {
        internal DiscoverDevicesEventArgs(BluetoothDeviceInfo[] devices, Exception error, object userState)
            : base(error, false, userState)
        {
            Devices = devices;
        }

        public BluetoothDeviceInfo[] Devices { get; }
    }
}
