// Stands in for the tracker device: builds the payloads of its binary answers.
using System.Collections.Generic;
using System.Text;
using SerialPortWrapper;

namespace DeviceStandIn
{
    public sealed class ByteWriter
    {
        private readonly List<byte> _bytes = new List<byte>();

        public int Length => _bytes.Count;

        public ByteWriter Add(byte value)
        {
            _bytes.Add(value);
            return this;
        }

        public ByteWriter Add(byte[] values)
        {
            _bytes.AddRange(values);
            return this;
        }

        // A file management answer item: [u16 id][u8 type][value].
        public ByteWriter Item(ushort id, byte type, byte[] value)
        {
            return Add(EndianBitConverter.GetBytes(id)).Add(type).Add(value);
        }

        // A text item: [u16 id][0x10][u8 length][ASCII text].
        public ByteWriter TextItem(ushort id, string text)
        {
            return Add(EndianBitConverter.GetBytes(id)).Add(0x10).Add((byte)text.Length).Add(Encoding.ASCII.GetBytes(text));
        }

        public byte[] ToArray()
        {
            return _bytes.ToArray();
        }
    }
}
