/*
 * Names a log export. As with the dump, its .log file goes inside the output folder under the
 * formatted name.
 */
using System.IO;

namespace UI.Core.DeviceDataExport
{
    public sealed class LogExport : DeviceDataExportBase
    {
        public LogExport(string fmType, string imei, string directory) : base(fmType, imei, directory)
        {
        }

        public override string DataName => "Log";

        public override string LogPath => Path.Combine(OutputDirectory, $"{FormatedName}.log");
    }
}
