using System;
using System.Collections.Generic;
using UI.Core.Conventions;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Commands.AdvancedCommands
{
    internal sealed class ProtocolCommands
    {
        #region Private Fields

        private readonly Dictionary<AdvancedCommand.CommandId, Command> _commands;

        #endregion Private Fields

        #region Public Constructors

        public ProtocolCommands()
        {
            var getStatus20 = new Version(0, 0);
            var protocol10 = new Version(0, 1);

            _commands = new Dictionary<AdvancedCommand.CommandId, Command>
            {
                // Base Status Command
                { AdvancedCommand.CommandId.GetStatus, new Command(AdvancedCommand.ResponseId.StatusData, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.ResetSentData, new Command(AdvancedCommand.ResponseId.ResetSentDataAck, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.ResetReceivedData, new Command(AdvancedCommand.ResponseId.ResetReceivedDataAck, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.ResetSmsRx, new Command(AdvancedCommand.ResponseId.ResetSentSmsAck, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.ResetSmsTx, new Command(AdvancedCommand.ResponseId.ResetReceivedSmsAck, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.FormatSdCard, new Command(AdvancedCommand.ResponseId.FormatSdAck, getStatus20, StatusProtocolFeatures.None) },

                // Secure service Command
                { AdvancedCommand.CommandId.QueryDeviceUnlockKeyword, new Command(AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.DeviceUnlockKeyword, new Command(AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.ManageDeviceUnlockPasswordSha1, new Command(AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { AdvancedCommand.CommandId.LlsFuelIds, new Command(AdvancedCommand.ResponseId.LlsFuelIds, getStatus20, StatusProtocolFeatures.None) },

                // Protocol 1.0 Commands
                { AdvancedCommand.CommandId.GetDeviceInfo, new Command(AdvancedCommand.ResponseId.DeviceInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { AdvancedCommand.CommandId.GetGnssInfo, new Command(AdvancedCommand.ResponseId.GnssInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { AdvancedCommand.CommandId.GetGsmInfo, new Command(AdvancedCommand.ResponseId.GsmInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { AdvancedCommand.CommandId.GetIoInfo, new Command(AdvancedCommand.ResponseId.IoInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { AdvancedCommand.CommandId.GetObdInfo, new Command(AdvancedCommand.ResponseId.ObdInfo, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { AdvancedCommand.CommandId.GetLvcanInfo, new Command(AdvancedCommand.ResponseId.LvcanInfo, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },

                // BLE scan bluetooth commands
                { AdvancedCommand.CommandId.ScanBtDevices, new Command(AdvancedCommand.ResponseId.ScanBtBleDevicesResponse, protocol10, StatusProtocolFeatures.BleScanEnabled) },
                { AdvancedCommand.CommandId.ConnectToBtDevice, new Command(AdvancedCommand.ResponseId.ConnectToBtBleDevice, protocol10, StatusProtocolFeatures.BleScanEnabled) },

                // Maintenance Commands
                { AdvancedCommand.CommandId.StartReadAcc, new Command(AdvancedCommand.ResponseId.StartReadAcc, protocol10, StatusProtocolFeatures.Maintenance) },
                { AdvancedCommand.CommandId.StopReadAcc, new Command(AdvancedCommand.ResponseId.StopReadAcc, protocol10, StatusProtocolFeatures.Maintenance) },
                { AdvancedCommand.CommandId.GetAccResult, new Command(AdvancedCommand.ResponseId.GetAccResult, protocol10, StatusProtocolFeatures.Maintenance) },
                { AdvancedCommand.CommandId.ToggleDout, new Command(AdvancedCommand.ResponseId.ToggleDout, protocol10, StatusProtocolFeatures.Maintenance) },

                //File Management
                { AdvancedCommand.CommandId.InitiateMqttWritingToFlash, new Command(AdvancedCommand.ResponseId.FileManagementRequestResponse, protocol10, StatusProtocolFeatures.Maintenance | StatusProtocolFeatures.Mqtt) },
                { AdvancedCommand.CommandId.StartMqttDataFlash, new Command(AdvancedCommand.ResponseId.FileDataAckNack, protocol10, StatusProtocolFeatures.Maintenance | StatusProtocolFeatures.Mqtt) },
                { AdvancedCommand.CommandId.StartDataDeviceFirmware, new Command(AdvancedCommand.ResponseId.FileDataAckNack, protocol10, StatusProtocolFeatures.Maintenance | StatusProtocolFeatures.Mqtt) },

                //Dallas Temperature
                { AdvancedCommand.CommandId.DallasTemperatureRead, new Command(AdvancedCommand.ResponseId.DallasTemperatureIds, protocol10, StatusProtocolFeatures.DallasTemperatureSensors) },

                //Log In List
                { AdvancedCommand.CommandId.LoginListQuery, new Command(AdvancedCommand.ResponseId.LoginListIds, protocol10, StatusProtocolFeatures.LogInList) },

                //Extended Features
                { AdvancedCommand.CommandId.FmsGet, new Command(AdvancedCommand.ResponseId.FmsInfo, protocol10, StatusProtocolFeatures.FmsCommands) },
                { AdvancedCommand.CommandId.CanFMBGet, new Command(AdvancedCommand.ResponseId.ManualCanInfo, protocol10, StatusProtocolFeatures.FmsCommands) },
                { AdvancedCommand.CommandId.TCO12Get, new Command(AdvancedCommand.ResponseId.TachographInfo, protocol10, StatusProtocolFeatures.FmsCommands) },

                // Extended Status Data
                { AdvancedCommand.CommandId.GetExtendedStatusData, new Command(AdvancedCommand.ResponseId.ExtendedStatusData, protocol10, StatusProtocolFeatures.ExtendedStatusData) },
            };
        }

        #endregion Public Constructors

        #region Public Methods

        public AdvancedCommand.ResponseId? Response(AdvancedCommand.CommandId id, Version version, StatusProtocolFeatures features)
        {
            if (_commands.TryGetValue(id, out Command command))
            {
                if (command.Version <= version || (command.Features & features) != 0)
                {
                    return command.Response;
                }
            }

            return null;
        }

        #endregion Public Methods

        #region Command

        private struct Command
        {
            #region Private Fields

            public readonly AdvancedCommand.ResponseId Response;

            public readonly Version Version;

            public readonly StatusProtocolFeatures Features;

            #endregion Private Fields

            #region Public Constructors

            public Command(AdvancedCommand.ResponseId response, Version version, StatusProtocolFeatures features)
            {
                Response = response;
                Version = version;
                Features = features;
            }

            #endregion Public Constructors
        }

        #endregion Command
    }
}
