using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using SerialPortWrapper;
using UI.Core.Communication;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Conventions;
using SensorType = UI.Core.Helpers.Enums.SensorType;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    // The device's services over the binary and text protocol: status groups, counters, ids, outputs, Bluetooth, captures.
    public sealed class ConnectionManagerServiceTests : ConnectionManagerTestBase
    {
        /// <summary>
        /// Status values are keyed by id; keys are converted to uint to compare with the device's
        /// ids.
        /// </summary>
        private static IEnumerable<uint> Ids(List<ResponseValue> values) => values.Select(x => Convert.ToUInt32(x.Key));

        [Fact]
        public async Task StatusGroupsGiveTheDevicesValues()
        {
            // A 16-byte payload limit forces any reply longer than that to be split across frames.
            Device.State.MaxFramePayload = 16;
            await Connect();

            var internalStatus = (await Manager.GetInternalDeviceStatus(Token)).Value;
            var groups = new[] { internalStatus, (await Manager.GetIoDeviceStatus(Token)).Value, (await Manager.GetObdDeviceStatus(Token)).Value, (await Manager.GetLvcanDeviceStatus(Token)).Value };
            var extended = (await Manager.GetExtendedDeviceStatus((ExtendedStatusDataGroup)1, Token)).Value;

            // Internal, IO, OBD and LVCAN, in the order the device holds them.
            Assert.Equal(Device.State.StatusGroups.Values.Select(x => x.Select(v => v.Id)), groups.Select(Ids));
            Assert.Equal(Device.State.ExtendedStatusGroups[1].Select(x => x.Id), Ids(extended));
            // The first two internal values, as the device holds them: one numeric, one text.
            Assert.Equal((3600u, "Operator"), (((StatusData)internalStatus[0].Value).ConvertedValue, ((StatusData)internalStatus[1].Value).ConvertedValue));
        }

        [Fact]
        public async Task CountersAreResetAndTheSdCardFormatted()
        {
            await Connect();

            Assert.True((await Manager.ResetSentData(Token)).IsSuccess);
            Assert.True((await Manager.ResetReceivedData(Token)).IsSuccess);
            Assert.True((await Manager.ResetSentSms(Token)).IsSuccess);
            Assert.True((await Manager.ResetReceivedSms(Token)).IsSuccess);
            Assert.True((await Manager.FormatMicroSd(Token)).IsSuccess);

            // After a reset each counter reads back as four zero bytes.
            Assert.All(new[] { DeviceState.SentDataCounterId, DeviceState.ReceivedDataCounterId, DeviceState.SentSmsCounterId, DeviceState.ReceivedSmsCounterId },
                id => Assert.Equal(new byte[4], Device.State.Counter(id).Value));
            // Formatting removes every file under /sd/.
            Assert.DoesNotContain(Device.State.Files.Keys, x => x.StartsWith("/sd/"));
        }

        [Fact]
        public async Task SensorAndLoginIdsAreTheDevicesIds()
        {
            await Connect();

            var fuel = await Manager.GetSenorsIds(SensorType.Fuel, Token);
            var temperature = await Manager.GetSenorsIds(SensorType.Temperature, Token);
            var logins = await Manager.GetLogInIds(Token);

            // Ids arrive as one byte run: each id is converted with EndianBitConverter and the
            // results concatenated.
            Assert.Equal(Device.State.FuelSensorIds.SelectMany(x => EndianBitConverter.GetBytes(x)), fuel.Value);
            Assert.Equal(Device.State.TemperatureSensorIds.SelectMany(x => EndianBitConverter.GetBytes(x)), temperature.Value);
            Assert.Equal(Device.State.LoginIds, logins.Value);
        }

        [Fact]
        public async Task EmptyLoginListIsRefused()
        {
            // Cleared before connecting; an empty list comes back as an error rather than an empty
            // success.
            Device.State.LoginIds.Clear();
            await Connect();

            Assert.Equal("Error. LoginListIds response not valid.", (await Manager.GetLogInIds(Token)).Error);
        }

        [Fact]
        public async Task FrameWithABadCrcFailsTheJob()
        {
            await Connect();
            // Set after Connect so the handshake's frames stay intact and only the toggle's reply
            // is corrupted.
            Device.State.CorruptNextCrc = true;

            Assert.Equal("CRC", (await Manager.ToggleOnDout(1, Token)).Error);
        }

        [Fact]
        public async Task DigitalOutputIsSwitchedOnAndOff()
        {
            await Connect();

            Assert.True((await Manager.ToggleOnDout(2, Token)).IsSuccess);
            Assert.True(Device.State.DigitalOutputs[2]);
            Assert.True((await Manager.ToggleOffDout(2, Token)).IsSuccess);
            Assert.False(Device.State.DigitalOutputs[2]);
        }

        [Fact]
        public async Task BluetoothModuleScansPairsAndClears()
        {
            await Connect();

            Assert.True((await Manager.EnableDiscoverable(Token)).IsSuccess);
            Assert.True(Device.State.BluetoothDiscoverable);
            Assert.True(((BluetoothControlInfoScanState)(await Manager.StartScan(Token)).Value).Scanning);
            Assert.True(((BluetoothControlInfoScanState)(await Manager.GetScanState(Token)).Value).Scanning);
            Assert.False(((BluetoothControlInfoScanState)(await Manager.StopScan(Token)).Value).Scanning);
            var discovered = (BluetoothControlInfoDevList)(await Manager.GetDiscoveredList(Token)).Value;
            Assert.Equal(Device.State.BluetoothDevicesInRange.ToDictionary(x => x.Address, x => x.Name), discovered.List);
            Assert.True(((BluetoothControlInfoDefault)(await Manager.StartPairing("A0B1C2D3E4F5", Token)).Value).Value);
            // The passcode is the address's numeric value mod 1,000,000: 0xA0B1C2D3E4F5 is
            // 176,685,338,322,165, giving 322165.
            Assert.Equal(0xA0B1C2D3E4F5 % 1000000, ((BluetoothControlInfoPairingState)(await Manager.GetPairingStatus(Token)).Value).PassCode);
            Assert.True(((BluetoothControlInfoDefault)(await Manager.EnterPin("0000", Token)).Value).Value);
            Assert.Equal(new[] { "A0B1C2D3E4F5" }, ((BluetoothControlInfoDevList)(await Manager.GetPairedList(Token)).Value).List.Keys);
            Assert.True(((BluetoothControlInfoDefault)(await Manager.ClearPairedByAddress("A0B1C2D3E4F5", Token)).Value).Value);
            Assert.Empty(Device.State.PairedBluetoothDevices);
            // One device is paired again so that ClearAllPairedList has something to remove.
            Device.State.PairedBluetoothDevices.Add(Device.State.BluetoothDevicesInRange[1]);
            Assert.True(((BluetoothControlInfoDefault)(await Manager.ClearAllPairedList(Token)).Value).Value);
            Assert.Empty(Device.State.PairedBluetoothDevices);
        }

        // Discovery: [1 MAC][2 name][3 RSSI] per device; services: their UUIDs.
        [Fact]
        public async Task BleDevicesAndTheirServicesAreFound()
        {
            await Connect();
            var beacon = Device.State.BleDevices[0];

            var devices = (await Manager.DiscoverBleDevices(Token)).Value;
            var services = (await Manager.GetBleServices(beacon.Address, Token)).Value;

            Assert.Equal(new[] { "Beacon", "Sensor" }, devices.Where(x => Convert.ToInt32(x.Key) == 2).Select(x => x.Value));
            Assert.Equal(beacon.Address, devices[0].Value);
            Assert.Equal(beacon.Services, services.Select(x => x.Value));
        }

        // The capture reads the reply to its closing .log:0 itself, so the next job does not take it for its own answer.
        [Fact]
        public async Task CaptureLogCollectsLinesUntilItsTimeIsUp()
        {
            await Connect();

            var log = await Manager.CaptureLog(TimeSpan.FromSeconds(2), Token);
            var leftOver = await Manager.Link.ReadAsync(new CancellationTokenSource(TimeSpan.FromSeconds(1)).Token);

            Assert.Contains(Device.State.LogLines[0], log.Value.ToString());
            Assert.True(leftOver.HasNoValue);
        }

        // 25 samples a second, one frame per second.
        [Fact]
        public async Task AccelerometerCaptureIsStartedStoppedAndUploaded()
        {
            await Connect();

            Assert.True((await Manager.StartCaptureAcc(2, Token)).IsSuccess);
            Assert.True(Device.State.AccCapturing);
            Assert.True((await Manager.StopCaptureAcc(Token)).IsSuccess);
            Assert.False(Device.State.AccCapturing);
            var results = (await Manager.UploadAccData(Device.State.Imei, "", Token)).Value;

            Assert.Equal(new[] { 25, 25 }, results.Select(x => x.AccCoordinates.Count));
            // Frame 0 holds samples 0 to 24, so entry 1 of frame 1 is sample 25 + 1 = 26.
            Assert.Equal(Device.State.AccSamples[26].Y, results[1].AccCoordinates[1].Y);
        }

        [Fact]
        public async Task AccelerometerCaptureTooLongForTheMemoryAndEmptyUploadFail()
        {
            await Connect();

            // One second over AccMaxSeconds is refused, and with nothing captured the upload fails
            // too.
            Assert.Equal("Failed to allocate memory", (await Manager.StartCaptureAcc(Device.State.AccMaxSeconds + 1, Token)).Error);
            Assert.Equal("No acc result response", (await Manager.UploadAccData(Device.State.Imei, "", Token)).Error);
        }
    }
}
