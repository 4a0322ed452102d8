// Stands in for the tracker device: everything the device holds. The protocol answers are read from here and change it;
// tests read it for assertions and set it up for error cases.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UI.Core.Helpers.Enums;
using UI.Core.Helpers.Enums.FileManagement;

namespace DeviceStandIn
{
    public sealed class DeviceState
    {
        public const int MaxKeywordAttempts = 5;

        // Status ids of the counters in the internal status group.
        public const uint SentDataCounterId = 201;
        public const uint ReceivedDataCounterId = 202;
        public const uint SentSmsCounterId = 203;
        public const uint ReceivedSmsCounterId = 204;

        // cfg_info slots of the firmware version and the IMEI (DeviceInfo's numbering).
        public const int FirmwareVersionSlot = 0;
        public const int ImeiSlot = 4;

        public static DeviceState Load(string dataDirectory)
        {
            var state = new DeviceState();
            foreach (var entry in ReadPairs(Path.Combine(dataDirectory, "parameters.txt")))
            {
                state.DefaultParameters[entry.Key] = entry.Value;
            }

            foreach (var entry in ReadPairs(Path.Combine(dataDirectory, "info.txt")))
            {
                state.Info[entry.Key] = entry.Value;
            }

            state.Parameters = new Dictionary<int, string>(state.DefaultParameters);
            state.SavedParameters = new Dictionary<int, string>(state.DefaultParameters);
            return state;
        }

        // "id:value" lines; blank lines and lines starting with '#' are skipped.
        private static IEnumerable<KeyValuePair<int, string>> ReadPairs(string path)
        {
            foreach (var line in File.ReadAllLines(path))
            {
                var separator = line.IndexOf(':');
                if (line.StartsWith("#") || separator < 1)
                {
                    continue;
                }

                yield return new KeyValuePair<int, string>(
                    int.Parse(line.Substring(0, separator), CultureInfo.InvariantCulture),
                    line.Substring(separator + 1));
            }
        }

        // Switches for error cases: answer nothing at all; send the next binary frame with a wrong CRC.
        public bool Silent { get; set; }

        public bool CorruptNextCrc { get; set; }

        // Configuration: factory values, the working set and the set kept by cfg_save (restored on reboot).
        public Dictionary<int, string> DefaultParameters { get; } = new Dictionary<int, string>();

        public Dictionary<int, string> Parameters { get; set; } = new Dictionary<int, string>();

        public Dictionary<int, string> SavedParameters { get; set; } = new Dictionary<int, string>();

        // The fixed cfg_info slots; the SIM and keyword slots are added from the state below.
        public SortedDictionary<int, string> Info { get; } = new SortedDictionary<int, string>();

        public string Imei => Info[ImeiSlot];

        public int UartBootModeStatus { get; set; }

        // Firmware update: the announced image length and the frames received so far (no image while none runs).
        public int FirmwareImageLength { get; set; }

        public List<byte> FirmwareImage { get; set; }

        public int FirmwareFramesReceived { get; set; }

        public bool LogEnabled { get; set; }

        public List<string> LogLines { get; } = new List<string>
        {
            "[GPS] fix 3D, satellites 9",
            "[GSM] operator registered, signal 4",
            "[IO] ignition 1, movement 0",
            "[REC] record saved"
        };

        // Keyword security.
        public string Keyword { get; set; }

        public bool KeywordSet => !string.IsNullOrEmpty(Keyword);

        public bool Authorized { get; set; } = true;

        public bool Locked { get; set; }

        public int KeywordAttemptsLeft { get; set; } = MaxKeywordAttempts;

        // The code that unlocks the device: the last six digits of its IMEI.
        public string UnlockCode => Imei.Substring(Imei.Length - 6);

        // SIM cards; ActiveSim is 1 or 2.
        public SimCard[] Sims { get; } = { new SimCard("1234", true, 1), new SimCard("0000", false, 1) };

        public int ActiveSim { get; set; } = 1;

        // Status groups by the command that asks for them; the internal group holds the counters.
        public Dictionary<AdvancedCommand.CommandId, List<StatusValue>> StatusGroups { get; } = new Dictionary<AdvancedCommand.CommandId, List<StatusValue>>
        {
            [AdvancedCommand.CommandId.GetStatusData] = new List<StatusValue>
            {
                StatusValue.FromUInt32(1, 3600),
                StatusValue.FromText(2, "Operator"),
                new StatusValue(3, 0x00, new byte[] { 9 }),
                new StatusValue(4, 0x03, new byte[] { 0x32, 0x2A }),
                new StatusValue(5, 0x18, new byte[] { 0x89, 0x37, 0x01, 0x00 }),
                StatusValue.FromUInt32(SentDataCounterId, 52340),
                StatusValue.FromUInt32(ReceivedDataCounterId, 10288),
                StatusValue.FromUInt32(SentSmsCounterId, 12),
                StatusValue.FromUInt32(ReceivedSmsCounterId, 7)
            },
            [AdvancedCommand.CommandId.RequestIoInfo] = new List<StatusValue>
            {
                new StatusValue(239, 0x00, new byte[] { 1 }),
                new StatusValue(240, 0x00, new byte[] { 0 }),
                new StatusValue(66, 0x03, new byte[] { 0x32, 0x2A })
            },
            [AdvancedCommand.CommandId.RequestObdInfo] = new List<StatusValue>
            {
                new StatusValue(30, 0x00, new byte[] { 0 }),
                new StatusValue(36, 0x03, new byte[] { 0x0B, 0xB8 })
            },
            [AdvancedCommand.CommandId.RequestLvcanInfo] = new List<StatusValue>
            {
                StatusValue.FromUInt32(81, 1234),
                new StatusValue(82, 0x00, new byte[] { 55 })
            }
        };

        // Extended status groups by group number; ids are 4 bytes there.
        public Dictionary<byte, List<StatusValue>> ExtendedStatusGroups { get; } = new Dictionary<byte, List<StatusValue>>
        {
            [1] = new List<StatusValue>
            {
                StatusValue.FromUInt32(100001, 42),
                StatusValue.FromText(100002, "extended")
            }
        };

        // Maximum payload of one status frame; longer groups are sent in several frames.
        public int MaxFramePayload { get; set; } = 64;

        public List<ulong> FuelSensorIds { get; } = new List<ulong> { 0x0000000000000001, 0x0000000000000002 };

        public List<ulong> TemperatureSensorIds { get; } = new List<ulong> { 0x2800000A1B2C3D01 };

        public List<ulong> LoginIds { get; } = new List<ulong> { 0x00000000000A1B2C, 0x00000000000D4E5F };

        public SortedDictionary<int, bool> DigitalOutputs { get; } = new SortedDictionary<int, bool> { [1] = false, [2] = false, [3] = false };

        // Bluetooth module: devices in range, the list of the last scan and the paired list.
        public List<BluetoothDevice> BluetoothDevicesInRange { get; } = new List<BluetoothDevice>
        {
            new BluetoothDevice("A0B1C2D3E4F5", "Headset", "0000"),
            new BluetoothDevice("001A7DDA7113", "Scanner", "1234")
        };

        public List<BluetoothDevice> DiscoveredBluetoothDevices { get; } = new List<BluetoothDevice>();

        public List<BluetoothDevice> PairedBluetoothDevices { get; } = new List<BluetoothDevice>();

        public bool BluetoothScanning { get; set; }

        public bool BluetoothDiscoverable { get; set; }

        public BluetoothDevice PairingDevice { get; set; }

        public bool LastPairingSucceeded { get; set; }

        public List<BleDevice> BleDevices { get; } = new List<BleDevice>
        {
            new BleDevice(new byte[] { 0xC4, 0x7C, 0x8D, 0x6A, 0x11, 0x01 }, "Beacon", -61, "180F", "180A"),
            new BleDevice(new byte[] { 0xC4, 0x7C, 0x8D, 0x6A, 0x11, 0x02 }, "Sensor", -75, "181A")
        };

        // Accelerometer: 25 samples a second.
        public int AccMaxSeconds { get; set; } = 60;

        public bool AccCapturing { get; set; }

        public List<AccSample> AccSamples { get; } = new List<AccSample>();

        // AVL records, oldest first.
        public List<byte[]> Records { get; } = Enumerable.Range(1, 3)
            .Select(i => Encoding.ASCII.GetBytes($"record {i}: 54.6872,25.2797 speed {i * 10}"))
            .ToList();

        // File system: files by path, dumps on the SD card, certificates by their Download value.
        public string SdCardDirectory { get; set; } = "/sd/";

        public string DumpDirectory { get; set; } = "/sd/dump/";

        public Dictionary<string, DeviceFile> Files { get; } = new Dictionary<string, DeviceFile>
        {
            ["/sd/dump/dump_001.bin"] = new DeviceFile(Enumerable.Range(0, 1300).Select(i => (byte)(i * 7)).ToArray(), 1700000000),
            ["/sd/dump/dump_002.bin"] = new DeviceFile(Enumerable.Range(0, 700).Select(i => (byte)(i * 3)).ToArray(), 1700000100),
            ["/cert/root.pem"] = new DeviceFile(Encoding.ASCII.GetBytes("-----BEGIN CERTIFICATE-----\nMIIB\n-----END CERTIFICATE-----\n"), 1700000200)
        };

        public Dictionary<FileManagementRequestParameterDownloadValue, string> CertificatePaths { get; } = new Dictionary<FileManagementRequestParameterDownloadValue, string>
        {
            [FileManagementRequestParameterDownloadValue.RootCertificate] = "/cert/root.pem",
            [FileManagementRequestParameterDownloadValue.DeviceCertificate] = "/cert/device.crt",
            [FileManagementRequestParameterDownloadValue.DevicePrivateKey] = "/cert/device.key"
        };

        public ushort ChunkSize { get; set; } = 512;

        public byte UploadFramesBeforeAck { get; set; } = 4;

        public long FreeSpace { get; set; } = 1 << 20;

        public StatusValue Counter(uint id)
        {
            return StatusGroups[AdvancedCommand.CommandId.GetStatusData].First(x => x.Id == id);
        }

        public SimCard ActiveSimCard => Sims[ActiveSim - 1];

        public static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
