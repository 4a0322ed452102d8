// Stands in for the tracker device: its text commands (":cfg_...", ":sec_...", ".log:...", its boot loader's ":fw_...",
// ...), each answered with one line ending in \r (none for ".log:1", ".reset" and ":cfg_disconnect"). ":cfg_connect"
// stops the log output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SerialPortWrapper;
using UI.Core.Communication;
using UI.Core.Communication.Commands.BluetoothControlCommands;

namespace DeviceStandIn
{
    internal sealed class TextProtocol
    {
        private const int BtListLength = 10;

        private readonly DeviceState _state;
        private readonly DeviceSession _session;

        public TextProtocol(DeviceState state, DeviceSession session)
        {
            _state = state;
            _session = session;
        }

        public void Handle(string line)
        {
            var name = line;
            var argument = string.Empty;
            var separator = line.StartsWith(":") ? line.IndexOf(':', 1) : -1;
            if (separator > 0)
            {
                name = line.Substring(0, separator);
                argument = line.Substring(separator + 1);
            }

            var answer = Answer(name, argument);
            if (answer != null)
            {
                _session.SendText(answer);
            }
        }

        private string Answer(string name, string argument)
        {
            switch (name)
            {
                case ":cfg_connect":
                    _state.LogEnabled = false;
                    _state.Authorized = !_state.KeywordSet;
                    return "<CFG_CONNECT>\r";
                case ":cfg_disconnect":
                    return null;
                case ":cfg_info":
                    return Info();
                case ":cfg_getcfg":
                    return Configuration();
                case ":cfg_setparam":
                    return SetParameters(argument);
                case ":cfg_save":
                    _state.SavedParameters = new Dictionary<int, string>(_state.Parameters);
                    return "<SAVE_CFG_RESULT>:1\r";
                case ":cfg_default":
                    _state.Parameters = new Dictionary<int, string>(_state.DefaultParameters);
                    return "<DEFAULT_CFG_END>\r";
                case ":cfg_pin_op":
                    return SimPinOperation(argument.Split(','));
                case ":cfg_btcmd":
                    return Bluetooth(argument.Split(','));
                case ":sec_status":
                    return KeywordStatus(true);
                case ":sec_login":
                    return Login(argument);
                case ":sec_setkey":
                    return SetKeyword(argument.Split(','));
                case ":sec_changekey":
                    return ChangeKeyword(argument.Split(','));
                case ":sec_removekey":
                    return RemoveKeyword();
                case ":sec_getunlock":
                    return $"<UNLCKCODE>:{_state.UnlockCode}\r";
                case ":sec_unlock":
                    return Unlock(argument);
                case ".log:0":
                    _state.LogEnabled = false;
                    return "<LOG>:0\r";
                case ".log:1":
                    _state.LogEnabled = true;
                    return null;
                case ".reset":
                    Reboot();
                    return null;
                case ".run_uart_boot_mode?":
                    return $"<UPDATEFWST>:{_state.UartBootModeStatus}\r";
                case ":fw_update":
                    return StartFirmwareUpdate(argument);
                case ":fw_data":
                    return FirmwareData(argument.Split(':'));
                case ":fw_end":
                    return EndFirmwareUpdate(argument);
                default:
                    return null;
            }
        }

        // All slots in one answer: the fixed ones and those that follow the SIM and keyword state.
        private string Info()
        {
            var slots = new SortedDictionary<int, string>(_state.Info)
            {
                [5] = _state.ActiveSim.ToString(CultureInfo.InvariantCulture),
                [6] = _state.Sims[0].Status.ToString(CultureInfo.InvariantCulture),
                [7] = _state.Sims[1].Status.ToString(CultureInfo.InvariantCulture),
                [8] = _state.ActiveSimCard.RetriesLeft.ToString(CultureInfo.InvariantCulture),
                [9] = Flag(_state.Authorized),
                [11] = Flag(_state.ActiveSimCard.PinEnabled)
            };
            return string.Concat(slots.Select(x => $"cfg_info:{x.Key}:{x.Value}\r"));
        }

        // Header, "id:value" lines, footer with the count, then the end mark 17 1C 14 00 0D.
        private string Configuration()
        {
            var text = new StringBuilder("<GET_PARAMS_START>\r");
            foreach (var parameter in _state.Parameters.OrderBy(x => x.Key))
            {
                text.Append($"{parameter.Key}:{parameter.Value}\r");
            }

            text.Append($"<GET_PARAMS_END>:{_state.Parameters.Count}\r");
            text.Append("\u0017\u001C\u0014\u0000\r");
            return text.ToString();
        }

        // "id:value;id:value...": answers how many were set.
        private string SetParameters(string argument)
        {
            var count = 0;
            foreach (var text in argument.Split(';'))
            {
                var separator = text.IndexOf(':');
                if (separator > 0 && int.TryParse(text.Substring(0, separator), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
                {
                    _state.Parameters[id] = text.Substring(separator + 1);
                    count++;
                }
            }

            return $"<SETPARAM_RESULT>:{count}\r";
        }

        private void Reboot()
        {
            _state.Parameters = new Dictionary<int, string>(_state.SavedParameters);
            _state.LogEnabled = false;
            _state.Authorized = !_state.KeywordSet;
            _state.BluetoothScanning = false;
            _state.PairingDevice = null;
            _state.AccCapturing = false;
        }

        // "<image length>": the boot loader takes an image of that length, in frames.
        private string StartFirmwareUpdate(string argument)
        {
            var started = int.TryParse(argument, NumberStyles.None, CultureInfo.InvariantCulture, out var length) && length > 0;
            _state.FirmwareImageLength = length;
            _state.FirmwareImage = started ? new List<byte>() : null;
            _state.FirmwareFramesReceived = 0;
            return $"<FW_UPDATE>:{Flag(started)}\r";
        }

        // "<frame index>:<hex>": frames are taken in order; answers the index of the last frame it holds.
        private string FirmwareData(string[] fields)
        {
            if (_state.FirmwareImage != null && fields.Length == 2 && fields[0] == _state.FirmwareFramesReceived.ToString(CultureInfo.InvariantCulture))
            {
                _state.FirmwareImage.AddRange(Convert.FromHexString(fields[1]));
                _state.FirmwareFramesReceived++;
            }

            return $"<FW_DATA>:{_state.FirmwareFramesReceived - 1}\r";
        }

        // "<CRC-16 of the image, hex>": a whole image with that CRC is installed and the device restarts with it,
        // reporting the firmware version the image names in its first line.
        private string EndFirmwareUpdate(string argument)
        {
            var image = _state.FirmwareImage?.ToArray() ?? new byte[0];
            var end = Array.IndexOf(image, (byte)'\n');
            var version = end < 0 ? string.Empty : Encoding.ASCII.GetString(image, 0, end).Trim();
            var installed = _state.FirmwareImage != null && image.Length == _state.FirmwareImageLength
                && ushort.TryParse(argument, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var crc) && crc == Crc16.ComputeChecksum(image)
                && Version.TryParse(version, out _);
            _state.FirmwareImage = null;
            if (installed)
            {
                _state.Info[DeviceState.FirmwareVersionSlot] = version;
                Reboot();
            }

            return $"<FW_END>:{Flag(installed)}\r";
        }

        // "<SECSTAT>result,keyword set,authorized,locked,attempts left".
        private string KeywordStatus(bool succeeded)
        {
            return $"<SECSTAT>{Flag(succeeded)},{Flag(_state.KeywordSet)},{Flag(_state.Authorized)},{Flag(_state.Locked)},{_state.KeywordAttemptsLeft}\r";
        }

        private string Login(string keyword)
        {
            if (!_state.KeywordSet)
            {
                return KeywordStatus(true);
            }

            return KeywordStatus(TryKeyword(keyword));
        }

        // A wrong keyword costs an attempt; with none left the device locks until unlocked with its unlock code.
        private bool TryKeyword(string keyword)
        {
            if (_state.Locked)
            {
                return false;
            }

            if (keyword == _state.Keyword)
            {
                _state.Authorized = true;
                _state.KeywordAttemptsLeft = DeviceState.MaxKeywordAttempts;
                return true;
            }

            _state.Authorized = false;
            _state.KeywordAttemptsLeft--;
            if (_state.KeywordAttemptsLeft == 0)
            {
                _state.Locked = true;
            }

            return false;
        }

        // "keyword,repeat".
        private string SetKeyword(string[] fields)
        {
            if (_state.KeywordSet || fields.Length != 2 || fields[0].Length == 0 || fields[0] != fields[1])
            {
                return KeywordStatus(false);
            }

            _state.Keyword = fields[0];
            _state.Authorized = true;
            return KeywordStatus(true);
        }

        // "new,old".
        private string ChangeKeyword(string[] fields)
        {
            if (!_state.KeywordSet || fields.Length != 2 || fields[0].Length == 0 || !TryKeyword(fields[1]))
            {
                return KeywordStatus(false);
            }

            _state.Keyword = fields[0];
            return KeywordStatus(true);
        }

        private string RemoveKeyword()
        {
            if (!_state.KeywordSet || !_state.Authorized)
            {
                return KeywordStatus(false);
            }

            _state.Keyword = null;
            return KeywordStatus(true);
        }

        // The unlock code clears the lock and the keyword.
        private string Unlock(string code)
        {
            if (!_state.Locked || code != _state.UnlockCode)
            {
                return KeywordStatus(false);
            }

            _state.Locked = false;
            _state.Keyword = null;
            _state.Authorized = true;
            _state.KeywordAttemptsLeft = DeviceState.MaxKeywordAttempts;
            return KeywordStatus(true);
        }

        // "operation,current PIN,new PIN"; the operation is toggling the active SIM, the PIN that of the other SIM. Answers
        // "result,retries left" of the SIM the PIN was checked on.
        private string SimPinOperation(string[] fields)
        {
            var other = 3 - _state.ActiveSim;
            var sim = _state.Sims[other - 1];
            var pin = fields.Length > 1 ? fields[1] : string.Empty;
            var succeeded = !sim.PinEnabled || (sim.RetriesLeft > 0 && pin == sim.Pin);
            if (succeeded)
            {
                sim.RetriesLeft = SimCard.MaxRetries;
                _state.ActiveSim = other;
            }
            else if (sim.RetriesLeft > 0)
            {
                sim.RetriesLeft--;
            }

            return $"<SIMPIN_OP_RESULT>:{Flag(succeeded)},{sim.RetriesLeft}\r";
        }

        // "group,subcommand[,parameter]": the client's BTCmd and the BtScan, BtCtrl or BtPair of that group.
        private string Bluetooth(string[] fields)
        {
            if (fields.Length < 2 || !int.TryParse(fields[0], out var group) || !int.TryParse(fields[1], out var subcommand))
            {
                return null;
            }

            var parameter = fields.Length > 2 ? fields[2] : null;
            switch ((BTCmd)group)
            {
                case BTCmd.SCAN:
                    return BluetoothScan((BtScan)subcommand);
                case BTCmd.LIST:
                    return BluetoothList((BtCtrl)subcommand, parameter);
                case BTCmd.PIN:
                    return BluetoothPair((BtPair)subcommand, parameter);
                default:
                    return null;
            }
        }

        private string BluetoothScan(BtScan subcommand)
        {
            switch (subcommand)
            {
                case BtScan.StopScan:
                    _state.BluetoothScanning = false;
                    break;
                case BtScan.StartScan:
                    _state.BluetoothScanning = true;
                    _state.DiscoveredBluetoothDevices.Clear();
                    _state.DiscoveredBluetoothDevices.AddRange(_state.BluetoothDevicesInRange);
                    break;
                case BtScan.EnableDiscoverable:
                    _state.BluetoothDiscoverable = true;
                    return BluetoothAnswer(BTCmd.SCAN, BTCmdResType.RES, Flag(_state.BluetoothDiscoverable));
            }

            return BluetoothAnswer(BTCmd.SCAN, BTCmdResType.RES, Flag(_state.BluetoothScanning));
        }

        private string BluetoothList(BtCtrl subcommand, string address)
        {
            switch (subcommand)
            {
                case BtCtrl.GetDiscovered:
                    return DeviceList(_state.DiscoveredBluetoothDevices);
                case BtCtrl.GetPaired:
                    return DeviceList(_state.PairedBluetoothDevices);
                case BtCtrl.ClearAllPaired:
                    _state.PairedBluetoothDevices.Clear();
                    return BluetoothAnswer(BTCmd.LIST, BTCmdResType.RES, "1");
                case BtCtrl.ClearPairedByAddress:
                    var removed = _state.PairedBluetoothDevices.RemoveAll(x => x.Address == address) > 0;
                    return BluetoothAnswer(BTCmd.LIST, BTCmdResType.RES, Flag(removed));
                default:
                    return null;
            }
        }

        private string BluetoothPair(BtPair subcommand, string parameter)
        {
            switch (subcommand)
            {
                case BtPair.GetPairingStatus:
                    return _state.PairingDevice != null
                        ? BluetoothAnswer(BTCmd.PIN, BTCmdResType.RESPAIR, PairingCode(_state.PairingDevice))
                        : BluetoothAnswer(BTCmd.PIN, BTCmdResType.RES, Flag(_state.LastPairingSucceeded));
                case BtPair.StartPairingByAddress:
                    _state.PairingDevice = _state.DiscoveredBluetoothDevices.FirstOrDefault(x => x.Address == parameter);
                    return BluetoothAnswer(BTCmd.PIN, BTCmdResType.RES, Flag(_state.PairingDevice != null));
                case BtPair.EnterPin:
                    var device = _state.PairingDevice;
                    _state.LastPairingSucceeded = device != null && parameter == device.Pin;
                    if (_state.LastPairingSucceeded && _state.PairedBluetoothDevices.All(x => x.Address != device.Address))
                    {
                        _state.PairedBluetoothDevices.Add(device);
                    }

                    _state.PairingDevice = null;
                    return BluetoothAnswer(BTCmd.PIN, BTCmdResType.RES, Flag(_state.LastPairingSucceeded));
                default:
                    return null;
            }
        }

        // The numeric comparison code shown while pairing: the last six digits of the address's number.
        private static string PairingCode(BluetoothDevice device)
        {
            var number = long.Parse(device.Address, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return (number % 1000000).ToString(CultureInfo.InvariantCulture);
        }

        // Count, then always ten "address,name" pairs; empty places have the address 000000000000.
        private string DeviceList(List<BluetoothDevice> devices)
        {
            var listed = devices.Take(BtListLength).ToList();
            var pairs = listed.Select(x => $"{x.Address},{x.Name}")
                .Concat(Enumerable.Repeat("000000000000,", BtListLength - listed.Count));
            return BluetoothAnswer(BTCmd.LIST, BTCmdResType.YES_SEC4, listed.Count + "," + string.Join(",", pairs));
        }

        private static string BluetoothAnswer(BTCmd group, BTCmdResType type, string value)
        {
            return $"<BTCMDRES>{(int)group},{(int)type},{value}\r";
        }

        private static string Flag(bool value)
        {
            return value ? "1" : "0";
        }
    }
}
