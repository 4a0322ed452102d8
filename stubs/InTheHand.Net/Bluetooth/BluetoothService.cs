// Stands in for 32feet.NET's InTheHand.Net.Bluetooth.BluetoothService: service class ids; the stand-in devices
// offer the serial port profile only.
using System;

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}
