using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using Jalterex.Firmware;
using SerialPortWrapper;
using UI.Core.Communication;
using UI.Core.Communication.Commands;
using UI.Core.Communication.ConnectionManagers;
using UI.Core.Communication.DeviceExceptionalFeatures;
using UI.Core.Conventions;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    // A serial ConnectionManager on the device stand-in's port, each test with its own device.
    public abstract class ConnectionManagerTestBase : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets a fresh device and
        /// manager, and state one test changes never reaches another.
        /// </summary>
        protected TrackerStandIn Device { get; } = TrackerStandIn.Start();

        protected ConnectionManager Manager { get; } = ConnectionManager.CreateSerial();

        /// <summary>
        /// Every call shares this 30-second limit, so a hung exchange fails the test instead of
        /// blocking the run.
        /// </summary>
        protected CancellationToken Token { get; } = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

        // Connects and sets the protocol version and features the device reports, as the program start and CommandExecutor do.
        protected async Task<DeviceInfo> Connect()
        {
            Assert.True((await Manager.Connect(Device.PortName, Token)).IsSuccess);
            var info = (await Manager.GetDeviceInfo(Token)).Value;
            Manager.UpdateProtocolVersion(info.ProtocolVersion);
            Manager.UpdateStatusProtocolFeatures(info.StatusProtocolFeatures);
            return info;
        }

        public void Dispose()
        {
            // This also runs after tests that already disconnected or never kept a link open, so
            // Close is called on a closed link too.
            Manager.Link.Close();
            Device.Dispose();
        }
    }

    // Connection, device info, configuration, keyword security, SIM PIN and reboot over the serial link.
    public sealed class ConnectionManagerTests : ConnectionManagerTestBase
    {
        [Fact]
        public async Task ConnectReadsDeviceInfoAndDisconnects()
        {
            var info = await Connect();
            Assert.True((await Manager.Disconnect(Device.PortName, Token)).IsSuccess);

            // The IMEI is taken from the device's state. The hardware and versions are literals,
            // so a change in what the device reports fails here.
            Assert.Equal((Device.State.Imei, "FMB120", new Version(3, 27, 10), new Version(1, 0)), (info.Imei, info.HwVersion, info.FirmwareVersion, info.ProtocolVersion));
            Assert.True(info.InfoAvailable);
            // Disconnect is checked through Connected. The port-only read below is checked through
            // LinkCreated.
            Assert.False(Manager.Link.Connected);
        }

        [Fact]
        public async Task InfoFromAPortIsReadAndThePortClosed()
        {
            // No Connect comes first: this opens the port itself and leaves no link behind.
            var info = await Manager.GetDeviceInfoFromPort(Device.PortName, Token);

            Assert.Equal(Device.State.Imei, info.Value.Imei);
            Assert.False(Manager.Link.LinkCreated);
        }

        [Fact]
        public async Task UartBootModeStatusIsTheDevicesState()
        {
            // The raw status 2 must map to NoSdCard.
            Device.State.UartBootModeStatus = 2;
            await Connect();

            Assert.Equal(UartBootModeStatusType.NoSdCard, (await Manager.GetUartBootModeStatus(Token)).Value);
        }

        [Fact]
        public async Task ReadConfigurationGivesEveryParameter()
        {
            await Connect();

            var values = await Manager.ReadConfiguration(Token);

            // Both sides are turned to text because the read values are typed. The comparison is
            // ordered, so the read must come back sorted by parameter id.
            Assert.Equal(Device.State.Parameters.OrderBy(x => x.Key).Select(x => ($"{x.Key}", x.Value)), values.Value.Select(x => ($"{x.Key}", $"{x.Value}")));
        }

        // Two texts too long for one cfg_setparam line go in two commands; each count must match.
        [Fact]
        public async Task StoredConfigurationIsSavedAndReadBack()
        {
            var info = await Connect();
            // 102 and 104 check that an int and a bool are written. 1000 and 2001 are the two
            // 600-character texts.
            var entries = new Dictionary<int, object> { [102] = 90, [104] = false, [1000] = new string('a', 600), [2001] = new string('b', 600) };

            // The features come from the info of the device just connected.
            Assert.True((await Manager.StoreConfiguration(entries, DeviceFeaturesFactory.Create(info), Token)).IsSuccess);
            var values = (await Manager.ReadConfiguration(Token)).Value.ToDictionary(x => $"{x.Key}", x => $"{x.Value}");

            // The bool reads back as the text "False".
            Assert.Equal(("90", "False", new string('a', 600), new string('b', 600)), (values["102"], values["104"], values["1000"], values["2001"]));
        }

        // The device's end-of-default line, then its save result.
        [Fact]
        public async Task ResetToDefaultIsConfirmedAndSaved()
        {
            await Connect();

            Assert.True((await Manager.ResetToDefault(Token)).IsSuccess);
        }

        [Fact]
        public async Task RebootDropsWhatWasNotSaved()
        {
            await Connect();
            // Writing the device state directly makes an unsaved change. After Reboot, 102 reads
            // 60 again.
            Device.State.Parameters[102] = "5";

            Assert.True((await Manager.Reboot(Token)).IsSuccess);
            var values = (await Manager.ReadConfiguration(Token)).Value;

            Assert.Equal("60", $"{values.Single(x => $"{x.Key}" == "102").Value}");
        }

        // SECSTAT: result, keyword set, authorized, locked, attempts left.
        [Fact]
        public async Task KeywordIsSetUsedChangedAndRemoved()
        {
            await Connect();

            // Default: result 1, no keyword, authorized, unlocked, 5 attempts.
            Assert.Equal(new[] { "1", "0", "1", "0", "5" }, (await Manager.GetKeywordStatus(Token)).Value.Values);
            Assert.Equal("1", (await Manager.SetKeyword("1234", "1234", Token)).Value.Values[0]);
            // The test connects again before entering the keyword. Only EnterKeyword's answer is
            // asserted.
            await Manager.Connect(Device.PortName, Token);
            Assert.Equal("1", (await Manager.EnterKeyword("1234", Token)).Value.Values[0]);
            Assert.Equal("1", (await Manager.ChangeKeyword("1234", "5678", Token)).Value.Values[0]);
            Assert.Equal("1", (await Manager.RemoveKeyword(Token)).Value.Values[0]);
        }

        [Fact]
        public async Task WrongKeywordIsRefusedAndCostsAnAttempt()
        {
            Device.State.Keyword = "1234";
            await Connect();

            var status = await Manager.EnterKeyword("4321", Token);

            // The keyword stays set, the session is not authorized, and attempts drop from 5 to 4.
            Assert.Equal(new[] { "0", "1", "0", "0", "4" }, status.Value.Values);
        }

        // A locked device is looked at and gives its unlock code before connecting; connected, it is unlocked with that code.
        [Fact]
        public async Task LockedDeviceIsUnlockedWithItsUnlockCode()
        {
            Device.State.Keyword = "1234";
            Device.State.Locked = true;

            // This runs before Connect, on the port alone. Field 3 is the locked flag.
            Assert.Equal("1", (await Manager.GetKeywordStatus(Device.PortName, true, Token)).Value.Values[3]);
            var code = await Manager.GetUnlockCode(Device.PortName, Token);
            await Connect();
            var status = await Manager.UnlockDevice(code.Value, Token);

            Assert.Equal(Device.State.UnlockCode, code.Value);
            // Once unlocked, the status reads like a device with no keyword: set 0, authorized,
            // unlocked, 5 attempts.
            Assert.Equal(new[] { "1", "0", "1", "0", "5" }, status.Value.Values);
        }

        [Fact]
        public async Task ToggleActiveSimChecksThePinOfTheOtherSim()
        {
            // Only the second SIM has its PIN enabled, so a PIN result shows that the toggle
            // checked the other SIM.
            Device.State.Sims[1].PinEnabled = true;
            await Connect();

            var result = await Manager.SimPinOperation(Device.PortName, SimPinOperationCode.ToggleActiveSim, "0000", "", Token);

            Assert.Equal(("1", "3"), (result.Value.ResultCode, result.Value.RetryLeft));
        }

        // A read or a wait that times out stops reading the link, so the answer to the next command is left for its own read.
        [Fact]
        public async Task TimedOutReadsLeaveTheNextAnswerToItsRead()
        {
            await Connect();

            // Byte 13 is a carriage return. Nothing has been sent, so both waits time out after
            // 200 ms with nothing read.
            Assert.False(await Manager.Link.WaitForAsync(new byte[] { 13 }, TimeSpan.FromMilliseconds(200), Token));
            Assert.Null(await Manager.Link.ReadUntilAsync((byte)13, TimeSpan.FromMilliseconds(200), Token));
            await Manager.Link.WriteAsync(InfoCommand.Default, Token);
            var answer = await Manager.Link.ReadUntilAsync((byte)13, TimeSpan.FromSeconds(5), Token);

            // The answer must start with the info reply, which shows the timed-out reads consumed
            // nothing.
            Assert.StartsWith("cfg_info:", answer == null ? null : Encoding.ASCII.GetString(answer));
        }

        // A failed handshake or log switch closes the port it opened, so the port can be probed again. Each wait is cut to a second.
        [Fact]
        public async Task SilentDeviceFailsTheConnectAndTheKeywordLookAndLeavesThePortFree()
        {
            Device.State.Silent = true;
            // Each call needs its own one-second token, because a shared token would already be
            // spent after the first wait.
            CancellationToken Second() => new CancellationTokenSource(TimeSpan.FromSeconds(1)).Token;

            Assert.Equal(("Failed to get connect response", false), ((await Manager.Connect(Device.PortName, Second())).Error, Manager.Link.LinkCreated));
            Assert.Equal(("Failed to disable log", false), ((await Manager.GetKeywordStatus(Device.PortName, true, Second())).Error, Manager.Link.LinkCreated));
            Assert.Equal(("Failed to disable log", false), ((await Manager.GetUnlockCode(Device.PortName, Second())).Error, Manager.Link.LinkCreated));
            Device.State.Silent = false;
            // With the device answering again, the same port opens. This shows the failed calls
            // released it.
            Assert.True((await Manager.GetDeviceInfoFromPort(Device.PortName, Token)).IsSuccess);
        }
    }
}
