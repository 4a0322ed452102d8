using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FMB.Portation;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    public sealed class FileStoreTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder under a unique name, which Dispose deletes with
        /// everything in it.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        private static ConfigurationPortation Portation()
        {
            // The title holds a colon, the same character that separates key and value in the cfg
            // file, so it must survive a round trip.
            var portation = new ConfigurationPortation { Version = "1.2.3", HwVersion = "FMB920", Title = "Name: x", MinConfiguratorVersion = "1.0", FmType = "FMB", SpecId = 7 };
            portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = 101, Value = "abc" });
            // An empty value must load back as empty, not be dropped.
            portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = 102, Value = "" });
            // A colon inside a value must not split it.
            portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = 103, Value = "host:8080" });
            return portation;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CfgFileLoadsBackWhatWasSaved(bool gzip)
        {
            var path = Path.Combine(_folder, "device.cfg");
            Assert.True(FileStore.Instance.SemiColonSeparatedSerialize(Portation(), path, gzip).IsSuccess);

            var loaded = FileStore.Instance.SemiColonSeparatedDeserialize(path, gzip);

            Assert.True(loaded.IsSuccess);
            Assert.Equal(("1.2.3", "FMB920", "Name: x", "FMB", 7), (loaded.Value.Version, loaded.Value.HwVersion, loaded.Value.Title, loaded.Value.FmType, loaded.Value.SpecId));
            Assert.Equal(new[] { "101=abc", "102=", "103=host:8080" }, loaded.Value.ConfigurationPortationItems.Select(x => $"{x.Id}={x.Value}"));
        }

        [Fact]
        public void CfgFileWithMalformedKeyFails()
        {
            var path = Path.Combine(_folder, "bad.cfg");
            // Only x1 is not a numeric id. One bad key fails the whole file, even after the good
            // item 101.
            File.WriteAllText(path, "ConfigurationVersion:1;HwVersion:2;Title:3;MinConfiguratorVersion:4;FmType:5;SpecId:1;101:a;x1:b;");

            Assert.True(FileStore.Instance.SemiColonSeparatedDeserialize(path).IsFailure);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void XmlLoadsBackWhatWasSaved(bool gzip)
        {
            var path = Path.Combine(_folder, "device.xml");
            Assert.True(FileStore.Instance.XmlSerialize(Portation(), path, gzip).IsSuccess);

            var loaded = FileStore.Instance.XmlDeserialize<ConfigurationPortation>(path, gzip);

            Assert.True(loaded.IsSuccess);
            Assert.Equal("Name: x", loaded.Value.Title);
            Assert.Equal(new[] { "101=abc", "102=", "103=host:8080" }, loaded.Value.ConfigurationPortationItems.Select(x => $"{x.Id}={x.Value}"));
        }

        [Fact]
        public void JsonExportLeavesOutNulls()
        {
            var path = Path.Combine(_folder, "status.json");
            var portation = Portation();
            portation.Title = null;

            Assert.True(FileStore.Instance.JsonSerialize(portation, path).IsSuccess);

            var json = JObject.Parse(File.ReadAllText(path));
            Assert.Equal("FMB920", (string)json["HwVersion"]);
            Assert.Null(json["Title"]);
            // Ids stay JSON numbers, not text.
            Assert.Equal(101, (int)json["ConfigurationPortationItems"][0]["Id"]);
        }

        [Fact]
        public void HtmlExportWritesTheItemsIntoThePagesScript()
        {
            var path = Path.Combine(_folder, "status.html");
            // One string value and one int value. The int is written without quotes.
            var items = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("Operator", "Tele2"), new KeyValuePair<string, object>("Uptime", 3600) };

            Assert.True(FileStore.Instance.HtmlSerialize(items, path).IsSuccess);

            var page = File.ReadAllText(path);
            Assert.Contains("var statuses = [", page);
            Assert.Contains("\"Operator\": \"Tele2\"", page);
            Assert.Contains("\"Uptime\": 3600", page);
        }

        [Fact]
        public void CompressFolderMakesPasswordProtectedZipOfTheFolder()
        {
            var source = Directory.CreateDirectory(Path.Combine(_folder, "logs")).FullName;
            File.WriteAllText(Path.Combine(source, "a.txt"), "first");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(source, "sub")).FullName, "b.txt"), "second");
            var zipPath = Path.Combine(_folder, "logs.zip");

            Assert.True(FileStore.Instance.CompressFolder(zipPath, "secret", source));

            using (var zip = new ZipFile(zipPath))
            {
                // Without the password, reading an entry throws.
                Assert.Throws<ZipException>(() => zip.GetInputStream(zip.GetEntry("a.txt")).ReadByte());
                zip.Password = "secret";
                // Names are relative to the source folder, so "logs" itself is left out and the
                // subfolder is joined with "/".
                Assert.Equal(new[] { "a.txt", "sub/b.txt" }, zip.Cast<ZipEntry>().Select(x => x.Name).OrderBy(x => x));
                Assert.Equal("second", new StreamReader(zip.GetInputStream(zip.GetEntry("sub/b.txt"))).ReadToEnd());
            }
        }

        [Fact]
        public void UnreadableOrUnwritablePathsGiveFailuresNotExceptions()
        {
            // The parent folder does not exist, so both reads and writes fail.
            var missing = Path.Combine(_folder, "missing", "file");

            Assert.True(FileStore.Instance.SemiColonSeparatedDeserialize(missing, true).IsFailure);
            Assert.True(FileStore.Instance.XmlDeserialize<ConfigurationPortation>(missing).IsFailure);
            Assert.True(FileStore.Instance.XmlSerialize(Portation(), missing).IsFailure);
            Assert.True(FileStore.Instance.JsonSerialize(Portation(), missing).IsFailure);
            // CompressFolder reports failure as false rather than as a result.
            Assert.False(FileStore.Instance.CompressFolder(Path.Combine(_folder, "out.zip"), "secret", missing));
        }
    }
}
