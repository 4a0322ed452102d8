using SerialPortWrapper;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    public class EndianBitConverterTests
    {
        [Fact]
        public void WritesMostSignificantByteFirst()
        {
            Assert.Equal(new byte[] { 0x12, 0x34 }, EndianBitConverter.GetBytes((ushort)0x1234));
            // -2 in two's complement is FF FF FF FE.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, EndianBitConverter.GetBytes(-2));
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0x01, 0x02 }, EndianBitConverter.GetBytes(0x0102L));
            // IEEE 754 single 1.0 is 3F 80 00 00.
            Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, EndianBitConverter.GetBytes(1.0f));
            Assert.Equal(new byte[] { 0x3F, 0xF0, 0, 0, 0, 0, 0, 0 }, EndianBitConverter.GetBytes(1.0));
        }

        [Fact]
        public void ReadsMostSignificantByteFirstFromPosition()
        {
            var bytes = new byte[] { 0xAA, 0xFF, 0xFE, 0x12, 0x34 };

            Assert.Equal(0x1234, EndianBitConverter.ToUInt16(bytes, 3));
            Assert.Equal(-2, EndianBitConverter.ToInt16(bytes, 1));
            // Reading from position 1 takes FF FE 12 34.
            Assert.Equal(unchecked((int)0xFFFE1234), EndianBitConverter.ToInt32(bytes, 1));
            var single = new byte[] { 0x3F, 0x80, 0, 0 };
            Assert.Equal(1.0f, EndianBitConverter.ToSingle(single));
            // The input array is unchanged after the read, so no bytes were reversed in place.
            Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, single);
            Assert.Equal(1.0, EndianBitConverter.ToDouble(new byte[] { 0x3F, 0xF0, 0, 0, 0, 0, 0, 0 }));
            Assert.Equal("0x0ABC", EndianBitConverter.ToHexString(new byte[] { 0x0A, 0xBC }));
            // An empty array gives no "0x" prefix.
            Assert.Equal(string.Empty, EndianBitConverter.ToHexString(new byte[0]));
        }
    }
}
