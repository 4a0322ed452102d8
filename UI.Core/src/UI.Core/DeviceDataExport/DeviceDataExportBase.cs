/*
 * Builds every file and folder name for one export from the FM type, the IMEI, a base directory
 * and the creation time. The shared name is "<time>_<FmType>_<Imei>_<DataName>". The output folder
 * and the zip sit in Directory under that name, and the cfg file goes inside the folder.
 */
using System;
using System.IO;

namespace UI.Core.DeviceDataExport
{
    public abstract class DeviceDataExportBase
    {
        public string FmType { get; private set; }
        public string Imei { get; private set; }
        public string Directory { get; private set; }
        public DateTime DateTime { get; private set; }
        public string DateTimeString => DateTime.ToString("yyyy_MM_dd_HH_mm_ss");
        public string FormatedName => $"{DateTimeString}_{FmType}_{Imei}_{DataName}";

        public abstract string DataName { get; }
        public abstract string LogPath { get; }

        protected DeviceDataExportBase(string fmType, string imei, string directory)
        {
            FmType = fmType;
            Imei = imei;
            Directory = directory;
            // The time is captured once, in local time, so all paths of one export share the same
            // stamp. A new stamp needs a new instance.
            DateTime = DateTime.Now;
        }

        public string OutputDirectory => Path.Combine(Directory, FormatedName);
        public string CfgPath => Path.Combine(OutputDirectory, $"{FormatedName}.cfg");
        public string ZipPath => Path.Combine(Directory, $"{FormatedName}.zip");
    }
}
