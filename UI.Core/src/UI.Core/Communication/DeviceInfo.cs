using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SerialPortWrapper;
using UI.Core.Conventions;
using UI.Core.Helpers;

namespace UI.Core.Communication
{
    /// <summary>
    /// Device information from the cfg_info reply. Each line "cfg_info:&lt;slot&gt;:&lt;value&gt;" gives one slot:
    /// 0 firmware version, 1 firmware revision, 2 configuration version, 3 hardware version, 4 IMEI, 5 active SIM,
    /// 6 SIM1 status, 7 SIM2 status, 8 active SIM retries left, 9 authorized (1/0), 10 keyword supported (1/0),
    /// 11 active SIM lock enabled (1/0), 12 read records enabled (1/0), 13 hardware info (comma separated), 14 spec id,
    /// 15 XIM minification supported (1/0), 16 protocol version, 17 status protocol features (number).
    /// </summary>
    public sealed class DeviceInfo
    {
        private const int SlotCount = 18;

        private readonly Dictionary<int, string> _slots = new Dictionary<int, string>();

        public DeviceInfo(List<ResponseValue> infoValues)
        {
            foreach (var infoValue in infoValues)
            {
                if (int.TryParse(infoValue.Key?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var slot))
                {
                    _slots[slot] = infoValue.Value?.ToString() ?? string.Empty;
                }
            }

            FirmwareVersion = ToVersion(Slot(0));
            FirmwareRevision = Slot(1);
            ConfigurationVersion = ToVersion(Slot(2));
            HwVersion = Slot(3);
            Imei = Slot(4);
            ActiveSim = ToInt(Slot(5));
            Sim1Status = ToInt(Slot(6));
            Sim2Status = ToInt(Slot(7));
            ActiveSimRetryLeft = ToInt(Slot(8));
            Authorized = Slot(9) == "1";
            KeywordSupported = Slot(10) == "1";
            ActiveSimLockEnabled = Slot(11) == "1";
            ReadRecordsEnabled = Slot(12) == "1";
            HardwareInfo = Slot(13)?.Split(',');
            SpecId = ToInt(Slot(14));
            SupportXimMinification = Slot(15) == "1";
            ProtocolVersion = ToVersion(Slot(16));
            StatusProtocolFeatures = (StatusProtocolFeatures)ToInt(Slot(17));
            FwHwFeatures = new FwHwFeatures();
            FwHwFeatures.EnableAll();
        }

        /// <summary>
        /// The reply names a device: firmware version, hardware version and IMEI are there.
        /// </summary>
        public bool Valid => FirmwareVersion != null && !string.IsNullOrEmpty(HwVersion) && !string.IsNullOrEmpty(Imei);

        /// <summary>
        /// Every slot was in the reply.
        /// </summary>
        public bool InfoAvailable => Valid && Enumerable.Range(0, SlotCount).All(_slots.ContainsKey);

        public Version FirmwareVersion { get; }

        public string FirmwareRevision { get; }

        public Version ConfigurationVersion { get; }

        public string HwVersion { get; }

        public string Imei { get; }

        public int ActiveSim { get; }

        public int Sim1Status { get; }

        public int Sim2Status { get; }

        public int ActiveSimRetryLeft { get; }

        public bool Authorized { get; }

        public bool KeywordSupported { get; }

        public bool ActiveSimLockEnabled { get; }

        public bool ReadRecordsEnabled { get; }

        public string[] HardwareInfo { get; }

        public int SpecId { get; }

        public bool SupportXimMinification { get; }

        public Version ProtocolVersion { get; }

        public StatusProtocolFeatures StatusProtocolFeatures { get; }

        /// <summary>
        /// The device reports no feature limits: all features are on.
        /// </summary>
        public FwHwFeatures FwHwFeatures { get; }

        private string Slot(int slot)
        {
            return _slots.TryGetValue(slot, out var value) ? value : null;
        }

        private static Version ToVersion(string value)
        {
            return Version.TryParse(value, out var version) ? version : null;
        }

        private static int ToInt(string value)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : 0;
        }
    }
}
