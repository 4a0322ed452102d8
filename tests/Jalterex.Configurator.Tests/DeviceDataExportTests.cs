using System;
using System.IO;
using UI.Core.DeviceDataExport;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    // Where the log, dump, accelerometer and certificate captures of a device are written.
    public sealed class DeviceDataExportTests
    {
        private const string FmType = "FMB120";
        private const string Imei = "352093081234567";

        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "captures");

        private static string Name(DeviceDataExportBase export, string dataName) => $"{export.DateTime:yyyy_MM_dd_HH_mm_ss}_{FmType}_{Imei}_{dataName}";

        [Fact]
        public void LogAndDumpAreWrittenInTheirOwnFolderWithTheConfigurationAndZippedBesideIt()
        {
            foreach (var (export, dataName) in new (DeviceDataExportBase, string)[] { (new LogExport(FmType, Imei, Folder), "Log"), (new DumpExport(FmType, Imei, Folder), "Dump") })
            {
                var name = Name(export, dataName);

                Assert.Equal(Path.Combine(Folder, name, name + ".log"), export.LogPath);
                Assert.Equal(Path.Combine(Folder, name, name + ".cfg"), export.CfgPath);
                Assert.Equal(Path.Combine(Folder, name + ".zip"), export.ZipPath);
            }
        }

        [Fact]
        public void AccelerometerLogLiesBesideItsFolderAndCertificatesAreNamedOnly()
        {
            var accelerometer = (DeviceDataExportBase)Activator.CreateInstance(typeof(LogExport).Assembly.GetType("UI.Core.DeviceDataExport.AccelerometerExport", true), FmType, Imei, Folder);
            var certificates = new CertificateFilesExport(FmType, Imei, Folder);

            Assert.Equal(Path.Combine(Folder, Name(accelerometer, "Accelerometer") + ".log"), accelerometer.LogPath);
            Assert.Equal(Name(certificates, "Certificate_Files"), certificates.LogPath);
        }
    }
}
