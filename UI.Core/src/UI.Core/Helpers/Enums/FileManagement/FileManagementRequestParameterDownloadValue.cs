namespace UI.Core.Helpers.Enums.FileManagement
{
    /// <summary>
    /// Value of the Download parameter: which certificate file to download (1 is the dump).
    /// </summary>
    public enum FileManagementRequestParameterDownloadValue : byte
    {
        /// <summary>
        /// Same numbers as the upload values, so each file kind keeps one id.
        /// </summary>
        RootCertificate = 2,
        DeviceCertificate = 3,
        DevicePrivateKey = 4
    }
}
