// Stands in for the tracker device: one value of a status group, sent as [id][type][length][value] in status frames.
using System.Text;
using SerialPortWrapper;

namespace DeviceStandIn
{
    public sealed class StatusValue
    {
        public StatusValue(uint id, byte type, byte[] value)
        {
            Id = id;
            Type = type;
            Value = value;
        }

        public uint Id { get; }

        public byte Type { get; }

        public byte[] Value { get; set; }

        public static StatusValue FromUInt32(uint id, uint value)
        {
            return new StatusValue(id, 0x05, EndianBitConverter.GetBytes(value));
        }

        public static StatusValue FromText(uint id, string value)
        {
            return new StatusValue(id, 0x10, Encoding.ASCII.GetBytes(value));
        }

        // Ids are 2 bytes in the plain groups and 4 bytes in the extended ones; strings (0x10) and raw bytes (0x13)
        // carry a 1 byte length, hex strings (0x18) a 2 byte length, the other types have a fixed size.
        public byte[] ToBytes(bool extended)
        {
            var bytes = new ByteWriter();
            if (extended)
            {
                bytes.Add(EndianBitConverter.GetBytes(Id));
            }
            else
            {
                bytes.Add(EndianBitConverter.GetBytes((ushort)Id));
            }

            bytes.Add(Type);
            if (Type == 0x10 || Type == 0x13)
            {
                bytes.Add((byte)Value.Length);
            }
            else if (Type == 0x18)
            {
                bytes.Add(EndianBitConverter.GetBytes((ushort)Value.Length));
            }

            bytes.Add(Value);
            return bytes.ToArray();
        }
    }
}
