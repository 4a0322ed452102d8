// Stands in for 32feet.NET's InTheHand.Net.Bluetooth.BluetoothRadio: the PC's Bluetooth radio.
// The stand-in radio is there when the setting BLUETOOTH_STANDIN_DEVICES (environment variable) is; it names the
// devices in range, paired with this PC, as entries "address endpoint class-of-device" separated by ';',
// e.g. "0016A4000001 127.0.0.1:47001 610000". A device is reached over TCP at its endpoint, which must be a loopback address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothRadio
    {
        public const string DevicesSetting = "BLUETOOTH_STANDIN_DEVICES";

        public static bool IsSupported => Environment.GetEnvironmentVariable(DevicesSetting) != null;

        internal static Dictionary<string, (IPEndPoint EndPoint, uint ClassOfDevice)> Devices()
        {
            var devices = new Dictionary<string, (IPEndPoint, uint)>();
            var setting = Environment.GetEnvironmentVariable(DevicesSetting) ?? string.Empty;

            foreach (var entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = entry.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length != 3)
                {
                    throw new FormatException($"{DevicesSetting}: '{entry}' is not 'address endpoint class-of-device'.");
                }

                var endPoint = IPEndPoint.Parse(parts[1]);

                if (!IPAddress.IsLoopback(endPoint.Address))
                {
                    throw new FormatException($"{DevicesSetting}: {endPoint} is not a loopback address.");
                }

                devices[BluetoothAddress.Parse(parts[0]).ToString()] = (endPoint, uint.Parse(parts[2], NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }

            return devices;
        }
    }
}
