namespace UI.Core.Communication
{
    /// <summary>
    /// Size and time stamp of a file on the device.
    /// </summary>
    public sealed class DeviceFileInfo
    {
        public DeviceFileInfo(int fileSize, int timeStamp)
        {
            FileSize = fileSize;
            TimeStamp = timeStamp;
        }

        public int FileSize { get; }

        public int TimeStamp { get; }
    }
}
