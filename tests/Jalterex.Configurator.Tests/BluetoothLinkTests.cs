using System;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using InTheHand.Net.Bluetooth;
using UI.Core.Communication.ConnectionManagers;
using UI.Core.DiscoveringServices.Bluetooth;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    // The device stand-in reached through the stand-in radio, as CommandExecutor's Bluetooth manager reaches a tracker.
    public sealed class BluetoothLinkTests : IDisposable
    {
        private const string Address = "00:11:22:33:44:55";

        private readonly TrackerStandIn _device = TrackerStandIn.Start();
        /// <summary>
        /// The token cancels after 30 seconds, so a connect or read that never returns fails the
        /// test instead of hanging the run.
        /// </summary>
        private readonly CancellationToken _token = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

        public BluetoothLinkTests()
        {
            // Each entry is an address, the endpoint _device listens on and a third field; the
            // address must match Address for Connect to find the device.
            Environment.SetEnvironmentVariable(BluetoothRadio.DevicesSetting, $"{Address} {_device.ListenTcp("localhost", 0)} 610000");
        }

        public void Dispose()
        {
            // Environment variables are process-wide, so the setting is cleared here to keep it
            // from reaching other tests.
            Environment.SetEnvironmentVariable(BluetoothRadio.DevicesSetting, null);
            _device.Dispose();
        }

        [Fact]
        public async Task ConnectReadsDeviceInfoAndDisconnects()
        {
            var manager = ConnectionManager.CreateBlueTooth();

            Assert.True((await manager.Connect(Address, _token)).IsSuccess);
            var info = await manager.GetDeviceInfo(_token);
            Assert.True((await manager.Disconnect(Address, _token)).IsSuccess);

            // Matching the IMEI shows the info came from _device rather than some default.
            Assert.Equal(_device.State.Imei, info.Value.Imei);
            // Checks that the link itself is closed, not only that Disconnect reported success.
            Assert.False(manager.Link.Connected);
        }

        [Fact]
        public async Task DiscoveryKeepsTheTrackersOnlyKeyedByAddress()
        {
            var setting = Environment.GetEnvironmentVariable(BluetoothRadio.DevicesSetting);
            // The two entries differ only in address and third field, and the assert below expects
            // AA:BB:CC:DD:EE:FF to be left out.
            Environment.SetEnvironmentVariable(BluetoothRadio.DevicesSetting, $"{setting};AA:BB:CC:DD:EE:FF {_device.ListenTcp("localhost", 0)} 200404");
            var monitor = new BluetoothDeviceMonitor();

            monitor.Resume();
            // Polls for up to 50 × 100 ms = 5 seconds, stopping as soon as anything is discovered.
            for (int i = 0; i < 50 && monitor.Devices().Count == 0; i++)
            {
                await Task.Delay(100);
            }
            monitor.Stop();

            // Addresses come back without colons: "00:11:22:33:44:55" is keyed as "001122334455".
            Assert.Equal(new[] { "001122334455" }, monitor.Devices());
        }
    }
}
