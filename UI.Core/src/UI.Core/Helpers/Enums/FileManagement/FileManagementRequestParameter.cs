namespace UI.Core.Helpers.Enums.FileManagement
{
    /// <summary>
    /// Parameter ids of a file management request (sent as 2 bytes).
    /// </summary>
    public enum FileManagementRequestParameter : short
    {
        /// <summary>
        /// These numbers are read by the device, so renumbering changes the meaning of each
        /// parameter.
        /// </summary>
        Upload = 1,
        Download = 2,
        RequestingPath = 3,
        NumberOfPackets = 4,
        ChunkSize = 5,
        FileCrc = 6,
        FileSize = 7
    }
}
