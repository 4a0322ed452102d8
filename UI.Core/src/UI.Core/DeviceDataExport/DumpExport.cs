/*
 * Names a dump export. Its log file sits inside the output folder and carries the export's
 * formatted name with a .log extension.
 */
using System.IO;

namespace UI.Core.DeviceDataExport
{
    public sealed class DumpExport : DeviceDataExportBase
    {
        public DumpExport(string fmType, string imei, string directory) : base(fmType, imei, directory)
        {
        }

        public override string DataName => "Dump";

        public override string LogPath => Path.Combine(OutputDirectory, $"{FormatedName}.log");
    }
}
