namespace UI.Core.Helpers.Enums.FileManagement
{
    /// <summary>
    /// File management command, the first payload byte of a FileManagement frame; the device echoes it as the answer type.
    /// </summary>
    public enum FileManagementCommand : byte
    {
        RemoveFile = 0,
        UploadFile = 1,
        DownloadFile = 2,
        /// <summary>
        /// Value 3 has no member. All values are wire bytes and must stay as they are.
        /// </summary>
        FileInfo = 4
    }
}
