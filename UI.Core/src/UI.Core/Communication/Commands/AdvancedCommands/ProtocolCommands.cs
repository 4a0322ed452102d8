/*
 * Keeps a fixed table that maps each advanced command id to the response id the device answers
 * with. Each entry also holds the minimum protocol version and the feature flags that make the
 * command available. The table is filled once in the constructor and only read afterwards, so one
 * instance can serve every lookup. Response takes a command id plus the device's reported version
 * and features. It returns the expected response id when the command is available, or null when
 * the id is not in the table or the device meets neither the version nor the feature condition.
 */
using System;
using System.Collections.Generic;
using UI.Core.Conventions;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Commands.AdvancedCommands
{
    /// <summary>
    /// Internal, so it is not visible outside its assembly, and sealed, so the table can only be
    /// queried through Response.
    /// </summary>
    internal sealed class ProtocolCommands
    {
        #region Private Fields

        /// <summary>
        /// Keyed by command id; each value bundles the expected response, the threshold version and
        /// the enabling features. Several commands share one response id, such as Ack or
        /// FileDataAckNack, so a response id alone does not tell which command produced it.
        /// </summary>
        private readonly Dictionary<Helpers.Enums.AdvancedCommand.CommandId, Command> _commands;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Builds the whole table up front. Entries are grouped by protocol generation or feature,
        /// and each group's comment marks which flag enables it.
        /// </summary>
        public ProtocolCommands()
        {
            // Version 0.0 is the lowest threshold: the base status and secure service entries pass
            // the version test for any reported version of 0.0 or higher.
            var getStatus20 = new Version(0, 0);
            // Version 0.1 is used by every later group. A device reporting 0.0 fails this
            // threshold, while one reporting 0.1 or 0.2 passes it.
            var protocol10 = new Version(0, 1);

            // The collection initializer calls Add for each entry, so listing the same command id
            // twice would throw ArgumentException when the constructor runs. To add a command, add
            // one entry with its response, threshold and flags. Entries that combine flags, such
            // as Maintenance | Mqtt for file management, are enabled by either flag alone.
            _commands = new Dictionary<Helpers.Enums.AdvancedCommand.CommandId, Command>
            {
                // Base Status Command
                { Helpers.Enums.AdvancedCommand.CommandId.GetStatusData, new Command(Helpers.Enums.AdvancedCommand.ResponseId.StatusData, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.ClearTotalSentSentRecvBytes, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ResetSentDataAck, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.ClearTotalSentRecvRecvBytes, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ResetReceivedDataAck, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.ClearTotalSentSmsCount, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ResetSentSmsAck, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.ClearTotalRecvSmsCount, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ResetReceivedSmsAck, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.FormatMmcMicrosdCard, new Command(Helpers.Enums.AdvancedCommand.ResponseId.FormatSdAck, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.RequestAvlDataRecordsCount, new Command(Helpers.Enums.AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.RequestAvlDataRecords, new Command(Helpers.Enums.AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.DeleteAvlDataRecords, new Command(Helpers.Enums.AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },

                // Secure service Command
                { Helpers.Enums.AdvancedCommand.CommandId.QueryDeviceUnlockKeyword, new Command(Helpers.Enums.AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.DeviceUnlockKeyword, new Command(Helpers.Enums.AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.ManageDeviceUnlockPasswordSha1, new Command(Helpers.Enums.AdvancedCommand.ResponseId.Ack, getStatus20, StatusProtocolFeatures.None) },
                { Helpers.Enums.AdvancedCommand.CommandId.RequestLlsFuelIds, new Command(Helpers.Enums.AdvancedCommand.ResponseId.LlsFuelIds, getStatus20, StatusProtocolFeatures.None) },

                // Protocol 1.0 Commands
                { Helpers.Enums.AdvancedCommand.CommandId.GetDeviceInfo, new Command(Helpers.Enums.AdvancedCommand.ResponseId.DeviceInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { Helpers.Enums.AdvancedCommand.CommandId.GetGnssInfo, new Command(Helpers.Enums.AdvancedCommand.ResponseId.GnssInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { Helpers.Enums.AdvancedCommand.CommandId.GetGsmInfo, new Command(Helpers.Enums.AdvancedCommand.ResponseId.GsmInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { Helpers.Enums.AdvancedCommand.CommandId.RequestIoInfo, new Command(Helpers.Enums.AdvancedCommand.ResponseId.IoInfoResponse, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { Helpers.Enums.AdvancedCommand.CommandId.RequestObdInfo, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ObdInfo, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },
                { Helpers.Enums.AdvancedCommand.CommandId.RequestLvcanInfo, new Command(Helpers.Enums.AdvancedCommand.ResponseId.LvcanInfo, protocol10, StatusProtocolFeatures.StatusProtocol10Commands) },

                // BLE scan bluetooth commands
                { Helpers.Enums.AdvancedCommand.CommandId.DiscoverBleDevices, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ScanBtBleDevicesResponse, protocol10, StatusProtocolFeatures.BleScanEnabled) },
                { Helpers.Enums.AdvancedCommand.CommandId.GetBleServices, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ConnectToBtBleDevice, protocol10, StatusProtocolFeatures.BleScanEnabled) },

                // Maintenance Commands
                { Helpers.Enums.AdvancedCommand.CommandId.RequestAccelerationCapture, new Command(Helpers.Enums.AdvancedCommand.ResponseId.StartReadAcc, protocol10, StatusProtocolFeatures.Maintenance) },
                { Helpers.Enums.AdvancedCommand.CommandId.StopAccelerationCapture, new Command(Helpers.Enums.AdvancedCommand.ResponseId.StopReadAcc, protocol10, StatusProtocolFeatures.Maintenance) },
                { Helpers.Enums.AdvancedCommand.CommandId.UploadAccelerationData, new Command(Helpers.Enums.AdvancedCommand.ResponseId.GetAccResult, protocol10, StatusProtocolFeatures.Maintenance) },
                { Helpers.Enums.AdvancedCommand.CommandId.DoutControl, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ToggleDout, protocol10, StatusProtocolFeatures.Maintenance) },

                //File Management
                { Helpers.Enums.AdvancedCommand.CommandId.FileManagement, new Command(Helpers.Enums.AdvancedCommand.ResponseId.FileManagementRequestResponse, protocol10, StatusProtocolFeatures.Maintenance | StatusProtocolFeatures.Mqtt) },
                { Helpers.Enums.AdvancedCommand.CommandId.FileDataPacket, new Command(Helpers.Enums.AdvancedCommand.ResponseId.FileDataAckNack, protocol10, StatusProtocolFeatures.Maintenance | StatusProtocolFeatures.Mqtt) },
                { Helpers.Enums.AdvancedCommand.CommandId.StartDataDeviceFirmware, new Command(Helpers.Enums.AdvancedCommand.ResponseId.FileDataAckNack, protocol10, StatusProtocolFeatures.Maintenance | StatusProtocolFeatures.Mqtt) },
                { Helpers.Enums.AdvancedCommand.CommandId.FileDownloadCompleted, new Command(Helpers.Enums.AdvancedCommand.ResponseId.FileDownloadChunk, protocol10, StatusProtocolFeatures.Maintenance | StatusProtocolFeatures.Mqtt) },

                //Dallas Temperature
                { Helpers.Enums.AdvancedCommand.CommandId.RequestDallasTemperatureIds, new Command(Helpers.Enums.AdvancedCommand.ResponseId.DallasTemperatureIds, protocol10, StatusProtocolFeatures.DallasTemperatureSensors) },

                //Log In List
                { Helpers.Enums.AdvancedCommand.CommandId.RequestLoginListIds, new Command(Helpers.Enums.AdvancedCommand.ResponseId.LoginListIds, protocol10, StatusProtocolFeatures.LogInList) },

                //Extended Features
                { Helpers.Enums.AdvancedCommand.CommandId.FmsGet, new Command(Helpers.Enums.AdvancedCommand.ResponseId.FmsInfo, protocol10, StatusProtocolFeatures.FmsCommands) },
                { Helpers.Enums.AdvancedCommand.CommandId.CanFMBGet, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ManualCanInfo, protocol10, StatusProtocolFeatures.FmsCommands) },
                { Helpers.Enums.AdvancedCommand.CommandId.TCO12Get, new Command(Helpers.Enums.AdvancedCommand.ResponseId.TachographInfo, protocol10, StatusProtocolFeatures.FmsCommands) },

                // Extended Status Data
                { Helpers.Enums.AdvancedCommand.CommandId.GetExtendedStatusData, new Command(Helpers.Enums.AdvancedCommand.ResponseId.ExtendedStatusData, protocol10, StatusProtocolFeatures.ExtendedStatusData) },
            };
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Returns the response id to wait for, or null when the command is not available for this
        /// device. The caller passes the device's version and its combined feature flags; nothing
        /// is stored between calls.
        /// </summary>
        public Helpers.Enums.AdvancedCommand.ResponseId? Response(Helpers.Enums.AdvancedCommand.CommandId id, Version version, StatusProtocolFeatures features)
        {
            // Ids absent from the table go straight to the null result.
            if (_commands.TryGetValue(id, out Command command))
            {
                // Either condition is enough: the reported version reaching the threshold, or at
                // least one shared feature bit. Example: GetDeviceInfo has threshold 0.1 and flag
                // StatusProtocol10Commands. A device reporting 0.0 without that flag gets null.
                // The same device reporting StatusProtocol10Commands, or any device reporting 0.1,
                // gets DeviceInfoResponse.
                if (command.Version <= version || (command.Features & features) != 0)
                {
                    return command.Response;
                }
            }

            return null;
        }

        #endregion Public Methods

        #region Command

        /// <summary>
        /// One immutable table row. Its fields are readonly and set only in the constructor, so
        /// rows cannot change after the table is built.
        /// </summary>
        private struct Command
        {
            #region Private Fields

            /// <summary>
            /// The response id returned to callers when this command passes the availability check.
            /// </summary>
            public readonly Helpers.Enums.AdvancedCommand.ResponseId Response;

            /// <summary>
            /// Compared with the reported version using &lt;=, so a reported version equal to the
            /// threshold counts as supported.
            /// </summary>
            public readonly Version Version;

            /// <summary>
            /// ANDed with the device's features; any non-zero result enables the command whatever
            /// the version.
            /// </summary>
            public readonly StatusProtocolFeatures Features;

            #endregion Private Fields

            #region Public Constructors

            public Command(Helpers.Enums.AdvancedCommand.ResponseId response, Version version, StatusProtocolFeatures features)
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
