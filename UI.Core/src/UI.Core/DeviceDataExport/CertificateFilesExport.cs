/*
 * Names a certificate export whose LogPath is just FormatedName, a bare name with no directory or
 * extension.
 */
namespace UI.Core.DeviceDataExport
{
    public sealed class CertificateFilesExport : DeviceDataExportBase
    {
        public CertificateFilesExport(string fmType, string imei, string directory) : base(fmType, imei, directory)
        {
        }

        public override string DataName => "Certificate_Files";

        public override string LogPath => FormatedName;
    }
}
