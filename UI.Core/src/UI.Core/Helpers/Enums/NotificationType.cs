namespace UI.Core.Helpers.Enums
{
    /// <summary>
    /// Kind of a notification shown to the user.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Hide is 0, so a default value is Hide; the members after it count on from 1.
        /// </summary>
        Hide = 0,
        Success,
        Failure,
        Info,
        Coordinates,
        YesNo,
        KeywordInput,
        PinInput,
        Unlock,
        Disconnect,
        LogCapture,
        DumpCapture,
        AccCapture,
        FilesUploading,
        FilesDownloading,
        FilesDeleting
    }
}
