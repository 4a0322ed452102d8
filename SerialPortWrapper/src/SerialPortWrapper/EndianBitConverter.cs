/*
 * Converts numbers to and from big-endian byte arrays, and text to and from ASCII bytes, whatever
 * the byte order of the host. On a little-endian host, the integer methods reverse the value's
 * bytes with the nested Swap helpers before or after calling BitConverter. The floating-point
 * methods reverse the produced or consumed array instead. On a big-endian host the numeric methods
 * pass straight through to BitConverter. The only shared state is the host byte order, read once
 * when the type is initialised.
 */
using System;
using System.Text;

namespace SerialPortWrapper
{
    /// <summary>
    /// Modified Endian bit converter
    /// </summary>
    public static class EndianBitConverter
    {
        /// <summary>
        /// Read from BitConverter once; the numeric conversions below branch on it, so their byte
        /// arrays are big-endian on either kind of host.
        /// </summary>
        public static bool IsLittleEndian { get; } = BitConverter.IsLittleEndian;

        /// <summary>
        /// Swapping first and then letting BitConverter write in host order gives big-endian bytes:
        /// on a little-endian host 0x01020304 swaps to 0x04030201, which BitConverter writes as 01
        /// 02 03 04.
        /// </summary>
        public static byte[] GetBytes(int value) => BitConverter.GetBytes(IsLittleEndian ? Bytes.Swap(value) : value);

        public static byte[] GetBytes(uint value) => BitConverter.GetBytes(IsLittleEndian ? Bytes.Swap(value) : value);

        public static byte[] GetBytes(short value) => BitConverter.GetBytes(IsLittleEndian ? Bytes.Swap(value) : value);

        public static byte[] GetBytes(ushort value) => BitConverter.GetBytes(IsLittleEndian ? Bytes.Swap(value) : value);

        public static byte[] GetBytes(long value) => BitConverter.GetBytes(IsLittleEndian ? Bytes.Swap(value) : value);

        public static byte[] GetBytes(ulong value) => BitConverter.GetBytes(IsLittleEndian ? Bytes.Swap(value) : value);

        /// <summary>
        /// The bytes are reversed here rather than the value, since the Swap helpers handle only
        /// integer types; 1.0f is written little-endian as 00 00 80 3F and reversed to 3F 80 00 00.
        /// </summary>
        public static byte[] GetBytes(float value)
        {
            var result = BitConverter.GetBytes(value);
            if (IsLittleEndian)
            {
                Array.Reverse(result);
            }
            return result;
        }

        /// <summary>
        /// Same array reversal as the float overload, over eight bytes.
        /// </summary>
        public static byte[] GetBytes(double value)
        {
            var result = BitConverter.GetBytes(value);
            if (IsLittleEndian)
            {
                Array.Reverse(result);
            }
            return result;
        }

        /// <summary>
        /// Plain ASCII with no length prefix or terminator; characters outside ASCII become '?'
        /// through the encoder's replacement fallback.
        /// </summary>
        public static byte[] GetBytes(string value) => Encoding.ASCII.GetBytes(value);

        /// <summary>
        /// Reads four bytes from position in host order and swaps them back, so 01 02 03 04 gives
        /// 0x01020304; BitConverter throws if fewer than four bytes remain after position.
        /// </summary>
        public static uint ToUInt32(byte[] bytes, int position = 0)
        {
            var result = BitConverter.ToUInt32(bytes, position);
            return IsLittleEndian ? Bytes.Swap(result) : result;
        }

        public static int ToInt32(byte[] bytes, int position = 0)
        {
            var result = BitConverter.ToInt32(bytes, position);
            return IsLittleEndian ? Bytes.Swap(result) : result;
        }

        public static ushort ToUInt16(byte[] bytes, int position = 0)
        {
            var result = BitConverter.ToUInt16(bytes, position);
            return IsLittleEndian ? Bytes.Swap(result) : result;
        }

        public static short ToInt16(byte[] bytes, int position = 0)
        {
            var result = BitConverter.ToInt16(bytes, position);
            return IsLittleEndian ? Bytes.Swap(result) : result;
        }

        public static ulong ToUInt64(byte[] bytes, int position = 0)
        {
            var result = BitConverter.ToUInt64(bytes, position);
            return IsLittleEndian ? Bytes.Swap(result) : result;
        }

        public static long ToInt64(byte[] bytes, int position = 0)
        {
            var result = BitConverter.ToInt64(bytes, position);
            return IsLittleEndian ? Bytes.Swap(result) : result;
        }

        /// <summary>
        /// Produces uppercase hex with a 0x prefix and no separators, so {0x0A, 0xFF} gives 0x0AFF;
        /// an empty array gives an empty string rather than a bare 0x.
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return string.Empty;
            }
            return "0x" + BitConverter.ToString(bytes).Replace("-", "");
        }

        /// <summary>
        /// Clones before reversing so the caller's array is left as it was. The whole array is
        /// reversed and then read from index 0, so the value is taken from an array of exactly four
        /// big-endian bytes; with a longer array it would come from the last four.
        /// </summary>
        public static float ToSingle(byte[] bytes)
        {
            if (IsLittleEndian)
            {
                bytes = (byte[])bytes.Clone();
                Array.Reverse(bytes);
            }
            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// Reads the first eight bytes as a big-endian Int64 through ToInt64, then reinterprets
        /// those bits as a double, so no array copy is needed.
        /// </summary>
        public static double ToDouble(byte[] bytes) => BitConverter.Int64BitsToDouble(ToInt64(bytes));

        public static string ToStringValue(byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return string.Empty;
            }

            return Encoding.ASCII.GetString(bytes);
        }

        /// <summary>
        /// A single byte has no byte order; an empty array throws IndexOutOfRangeException.
        /// </summary>
        public static byte ToByte(byte[] bytes) => bytes[0];

        /// <summary>
        /// The cast reinterprets the bit pattern in the default unchecked context, so 0xFF becomes
        /// -1.
        /// </summary>
        public static sbyte ToSByte(byte[] bytes) => (sbyte)bytes[0];

        /// <summary>
        /// Byte-order helpers for the numeric conversions above.
        /// </summary>
        private static class Bytes
        {
            /// <summary>
            /// Each byte is shifted into place and then masked, so the sign bits that &gt;&gt;
            /// copies into a negative value cannot leak into the other byte; 0x1234 becomes 0x3412.
            /// </summary>
            public static short Swap(short value) => (short)((value >> 8) & 0x00FF | (value & 0x00FF) << 8);

            public static ushort Swap(ushort value) => (ushort)((value >> 8) & 0x00FF | (value & 0x00FF) << 8);

            /// <summary>
            /// Byte 3 moves to byte 0, byte 2 to byte 1, byte 1 to byte 2 and byte 0 to byte 3; the
            /// mask after each right shift drops sign bits copied in from negative values.
            /// </summary>
            public static int Swap(int value) => ((value >> 24) & 0x000000FF |
                                                        ((value >> 16) & 0x000000FF) << 8 |
                                                        ((value >> 8) & 0x000000FF) << 16 |
                                                        ((value >> 0) & 0x000000FF) << 24);

            public static uint Swap(uint value) => ((value >> 24) & 0x000000FFu |
                                              ((value >> 16) & 0x000000FFu) << 8 |
                                              ((value >> 8) & 0x000000FFu) << 16 |
                                              ((value >> 0) & 0x000000FFu) << 24);

            /// <summary>
            /// Same scheme over eight bytes: 0x0102030405060708 becomes 0x0807060504030201.
            /// </summary>
            public static long Swap(long value) => ((value >> 56) & 0x00000000000000FFL |
                                              ((value >> 48) & 0x00000000000000FFL) << 8 |
                                              ((value >> 40) & 0x00000000000000FFL) << 16 |
                                              ((value >> 32) & 0x00000000000000FFL) << 24 |
                                              ((value >> 24) & 0x00000000000000FFL) << 32 |
                                              ((value >> 16) & 0x00000000000000FFL) << 40 |
                                              ((value >> 08) & 0x00000000000000FFL) << 48 |
                                              ((value >> 00) & 0x00000000000000FFL) << 56);

            public static ulong Swap(ulong value) => ((value >> 56) & 0x00000000000000FFUL |
                                               ((value >> 48) & 0x00000000000000FFUL) << 8 |
                                               ((value >> 40) & 0x00000000000000FFUL) << 16 |
                                               ((value >> 32) & 0x00000000000000FFUL) << 24 |
                                               ((value >> 24) & 0x00000000000000FFUL) << 32 |
                                               ((value >> 16) & 0x00000000000000FFUL) << 40 |
                                               ((value >> 08) & 0x00000000000000FFUL) << 48 |
                                               ((value >> 00) & 0x00000000000000FFUL) << 56);

            /// <summary>
            /// Writes value least significant byte first, starting at offset, so the array needs at
            /// least offset + 2 elements; the wider overloads need offset + 4 and offset + 8.
            /// </summary>
            public static void CopyToArray(byte[] array, ushort value, int offset)
            {
                array[offset + 0] = (byte)value;
                array[offset + 1] = (byte)(value >> 8);
            }

            public static void CopyToArray(byte[] array, short value, int offset)
            {
                array[offset + 0] = (byte)value;
                array[offset + 1] = (byte)(value >> 8);
            }

            public static void CopyToArray(byte[] array, uint value, int offset)
            {
                array[offset + 0] = (byte)value;
                array[offset + 1] = (byte)(value >> 8);
                array[offset + 2] = (byte)(value >> 16);
                array[offset + 3] = (byte)(value >> 24);
            }

            public static void CopyToArray(byte[] array, int value, int offset)
            {
                array[offset + 0] = (byte)value;
                array[offset + 1] = (byte)(value >> 8);
                array[offset + 2] = (byte)(value >> 16);
                array[offset + 3] = (byte)(value >> 24);
            }

            public static void CopyToArray(byte[] array, ulong value, int offset)
            {
                array[offset + 0] = (byte)(value >> 00);
                array[offset + 1] = (byte)(value >> 08);
                array[offset + 2] = (byte)(value >> 16);
                array[offset + 3] = (byte)(value >> 24);
                array[offset + 4] = (byte)(value >> 32);
                array[offset + 5] = (byte)(value >> 40);
                array[offset + 6] = (byte)(value >> 48);
                array[offset + 7] = (byte)(value >> 56);
            }

            public static void CopyToArray(byte[] array, long value, int offset)
            {
                array[offset + 0] = (byte)(value >> 00);
                array[offset + 1] = (byte)(value >> 08);
                array[offset + 2] = (byte)(value >> 16);
                array[offset + 3] = (byte)(value >> 24);
                array[offset + 4] = (byte)(value >> 32);
                array[offset + 5] = (byte)(value >> 40);
                array[offset + 6] = (byte)(value >> 48);
                array[offset + 7] = (byte)(value >> 56);
            }
        }
    }
}
