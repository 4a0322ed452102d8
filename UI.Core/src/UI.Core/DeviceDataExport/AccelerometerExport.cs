/*
 * Names an accelerometer export whose log is a file next to the output folder: the folder path
 * plus ".log".
 */
namespace UI.Core.DeviceDataExport
{
    internal sealed class AccelerometerExport : DeviceDataExportBase
    {
        public AccelerometerExport(string fmType, string imei, string directory) : base(fmType, imei, directory)
        {
        }

        public override string DataName => "Accelerometer";

        public override string LogPath => $"{OutputDirectory}.log";
    }
}
