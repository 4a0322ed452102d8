// Stands in for the tracker device: one accelerometer sample of a capture.
namespace DeviceStandIn
{
    public sealed class AccSample
    {
        public AccSample(uint time, short x, short y, short z)
        {
            Time = time;
            X = x;
            Y = y;
            Z = z;
        }

        // Unix seconds.
        public uint Time { get; }

        public short X { get; }

        public short Y { get; }

        public short Z { get; }
    }
}
