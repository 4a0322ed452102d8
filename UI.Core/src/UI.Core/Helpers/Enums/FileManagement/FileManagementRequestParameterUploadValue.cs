namespace UI.Core.Helpers.Enums.FileManagement
{
    /// <summary>
    /// Value of the Upload parameter: which certificate file is uploaded.
    /// </summary>
    public enum FileManagementRequestParameterUploadValue : byte
    {
        /// <summary>
        /// Kept equal to the download values for the same file kind.
        /// </summary>
        RootCertificate = 2,
        DeviceCertificate = 3,
        DevicePrivateKey = 4
    }
}
