using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    // The device's file system over FileManagement frames: dumps, file info, delete, certificates and upload announcements.
    public sealed class ConnectionManagerFileTests : ConnectionManagerTestBase
    {
        /// <summary>
        /// This dump exists on the device with the size and time stamp asserted below.
        /// </summary>
        private const string Dump = "/sd/dump/dump_002.bin";

        [Fact]
        public async Task DumpFilesStructureListsTheDumpFolder()
        {
            await Connect();

            var dump = (await Manager.GetDumpFilesStructure(Token)).Value;

            Assert.Equal("/sd/dump/", dump.RootDirectory);
            Assert.Equal(new[] { "dump_001.bin", "dump_002.bin" }, dump.FileNames);
        }

        [Fact]
        public async Task FileInfoGivesSizeAndTimeStamp()
        {
            await Connect();

            var info = (await Manager.RequestFileInfo(Dump, Token)).Value;

            Assert.Equal((700, 1700000100), (info.FileSize, info.TimeStamp));
        }

        [Fact]
        public async Task DeleteFileRemovesIt()
        {
            await Connect();

            Assert.True((await Manager.DeleteFilesFromDevice(Dump, Token)).IsSuccess);
            Assert.False(Device.State.Files.ContainsKey(Dump));
        }

        [Fact]
        public async Task FileNotOnTheDeviceHasNoInfoAndIsNotDeleted()
        {
            await Connect();

            // The error texts are compared verbatim, spelling and spacing included, so any change
            // to the manager's wording breaks this. Return code 3 is what the device gives for an
            // unknown path.
            Assert.Equal("An error occured while parsing file upload ACK. Unexpected return code: 3", (await Manager.RequestFileInfo("/sd/none.bin", Token)).Error);
            Assert.Equal("An error occured while parsing file removal ACK.Incorrect return code value. Expected 0, received: 3", (await Manager.DeleteFilesFromDevice("/sd/none.bin", Token)).Error);
        }

        // The device takes 4 packets of 512 bytes before each acknowledgement.
        [Fact]
        public async Task UploadOfAFileIsAnnounced()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
            // 1300 bytes in 512-byte chunks make 3 packets: 512 + 512 + 276.
            File.WriteAllBytes(file, new byte[1300]);
            await Connect();

            var upload = await Manager.NotifyDeviceWithUploadingFile(file, "/sd/new.bin", Token);
            // Deleted before the asserts so a failing assert leaves no temp file behind.
            File.Delete(file);

            Assert.Equal((3u, (ushort)512, (byte)4), (upload.Value.ExpectedDataPackets, upload.Value.PayloadChunkSize, upload.Value.NumberOfPacketsBeforeAck));
        }

        // The device holds a root certificate only; a device certificate may be uploaded.
        [Fact]
        public async Task CertificatesAreListedAndACertificateUploadIsAnnounced()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".crt");
            File.WriteAllText(file, "-----BEGIN CERTIFICATE-----\nMIIB\n-----END CERTIFICATE-----\n");
            await Connect();

            var certificates = (await Manager.ListExistingCertificateFiles(Token)).Value;
            var upload = await Manager.NotifyDeviceWithUploading(file, Token);
            File.Delete(file);

            // The interpolated Type gives the enum member's name.
            Assert.Equal(new[] { ("/cert/root.pem", "RootCertificate") }, certificates.Select(x => (x.Path, $"{x.Type}")));
            Assert.True(upload.IsSuccess);
        }
    }
}
