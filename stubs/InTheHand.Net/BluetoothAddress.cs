// Stands in for 32feet.NET's InTheHand.Net.BluetoothAddress: a device's 48-bit Bluetooth address.
using System;
using System.Globalization;

namespace InTheHand.Net
{
    public sealed class BluetoothAddress
    {
        private readonly ulong _address;

        private BluetoothAddress(ulong address)
        {
            _address = address;
        }

        /// <summary>
        /// Reads "001122334455", "00:11:22:33:44:55" or "00-11-22-33-44-55".
        /// </summary>
        public static BluetoothAddress Parse(string text)
        {
            if (!TryParse(text, out var address))
            {
                throw new FormatException($"'{text}' is not a Bluetooth address.");
            }

            return address;
        }

        public static bool TryParse(string text, out BluetoothAddress result)
        {
            var digits = text?.Replace(":", string.Empty).Replace("-", string.Empty);
            result = null;

            if (digits == null || digits.Length != 12 || !ulong.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var address))
            {
                return false;
            }

            result = new BluetoothAddress(address);
            return true;
        }

        public override string ToString()
        {
            return _address.ToString("X12", CultureInfo.InvariantCulture);
        }
    }
}
