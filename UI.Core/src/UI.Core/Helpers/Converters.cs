using System;

namespace UI.Core.Helpers
{
    public static class Converters
    {
        /// <summary>
        /// Turns hex text into bytes, two digits a byte, the first byte from the first two digits.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            // An odd length drops the last digit ("0A1" gives one byte, 0x0A). A non-hex digit
            // makes Convert.ToByte throw.
            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }

            return bytes;
        }
    }
}
