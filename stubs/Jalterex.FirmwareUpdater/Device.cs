// Stands in for the maker's Jalterex.FirmwareUpdater.Device: what the device told about itself before flashing.
using System;

namespace Jalterex.FirmwareUpdater
{
    public sealed class Device
    {
        public Device(string imei, string hardwareVersion, Version firmwareVersion, int specId)
        {
            IMEI = imei;
            HardwareVersion = hardwareVersion;
            FirmwareVersion = firmwareVersion;
            SpecId = specId;
        }

        public string IMEI { get; }

        public string HardwareVersion { get; }

        public Version FirmwareVersion { get; }

        public int SpecId { get; }
    }
}
