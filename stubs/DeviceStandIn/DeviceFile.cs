// Stands in for the tracker device: a file in its file system.
namespace DeviceStandIn
{
    public sealed class DeviceFile
    {
        public DeviceFile(byte[] content, int timeStamp)
        {
            Content = content;
            TimeStamp = timeStamp;
        }

        public byte[] Content { get; }

        // Unix seconds of the last write.
        public int TimeStamp { get; }
    }
}
