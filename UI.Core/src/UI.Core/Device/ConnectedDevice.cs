/*
 * Builds a device model from a DeviceInfo reply read over a port and keeps it current afterwards.
 * Create fills every property at once. UpdateDeviceInfo refreshes the fields the device reports,
 * and UpdateConfiguration refreshes the fields that come from the matched supported configuration,
 * so the two groups can be updated separately. A null configuration marks the device as
 * unsupported and sets those fields to empty values.
 */
using System;
using Configuration.Generator;
using SerialPortWrapper;
using Jalterex.Functional;
using UI.Core.Communication;
using UI.Core.Communication.DeviceExceptionalFeatures;
using UI.Core.Helpers;

namespace UI.Core.Device
{
    public class ConnectedDevice : DeviceBase
    {
        public static ConnectedDevice Create(string portName, ConnectionType connectionType, DeviceInfo deviceInfo, ExistingConfigurationVersion supportedConfiguration)
        {
            // Port and DeviceName both take the port name. Identity is a fresh Guid on every call,
            // so two Creates for the same port yield different identities. ConfigurationIdentity
            // is Guid.Empty when there is no configuration. ConfigurationSecured is filled from
            // the reply's Authorized flag.
            return new ConnectedDevice
            {
                Port = portName,
                DeviceName = portName,
                HardwareVersion = new HardwareVersion(deviceInfo.HwVersion),
                FirmwareVersion = deviceInfo.FirmwareVersion,
                FirmwareRevision = deviceInfo.FirmwareRevision,
                ConfigurationVersion = deviceInfo.ConfigurationVersion,
                Imei = deviceInfo.Imei,
                ActiveSim = deviceInfo.ActiveSim,
                Sim1Status = (SimStatus)deviceInfo.Sim1Status,
                Sim2Status = (SimStatus)deviceInfo.Sim2Status,
                ActiveSimRetryLeft = deviceInfo.ActiveSimRetryLeft,
                InfoAvailable = deviceInfo.InfoAvailable,
                Supported = supportedConfiguration != null,
                SupportedVersion = supportedConfiguration != null ? supportedConfiguration.SoftwareVersion : string.Empty,
                FmType = supportedConfiguration != null ? supportedConfiguration.FmType : string.Empty,
                ConfigurationSecured = deviceInfo.Authorized,
                ConnectionType = connectionType,
                KeywordSupported = deviceInfo.KeywordSupported,
                ActiveSimLockEnabled = deviceInfo.ActiveSimLockEnabled,
                ReadRecordsEnabled = deviceInfo.ReadRecordsEnabled,
                FwHwFeatures = deviceInfo.FwHwFeatures,
                HardwareInfo = deviceInfo.HardwareInfo,
                Authorized = deviceInfo.Authorized,
                Key = supportedConfiguration?.Key,
                ConfigurationIdentity = supportedConfiguration?.Identity ?? new Guid(),
                Identity = Guid.NewGuid(),
                SpecId = deviceInfo.SpecId,
                SupportXimMinification = deviceInfo.SupportXimMinification,
                DeviceFeatures = DeviceFeaturesFactory.Create(deviceInfo),
            };
        }

        public Result UpdateDeviceInfo(DeviceInfo newDeviceInfo)
        {
            // When the reply carries no info, this returns a failure before touching any property,
            // so the earlier values stay. Even on success, InfoAvailable, Port, DeviceName,
            // Identity, ConnectionType and ConfigurationSecured keep their current values.
            if (!newDeviceInfo.InfoAvailable)
            {
                return Result.Fail("No info");
            }

            // The raw hardware version from the reply is wrapped in a new HardwareVersion object
            // each time.
            HardwareVersion = new HardwareVersion(newDeviceInfo.HwVersion);
            Imei = newDeviceInfo.Imei;
            ConfigurationVersion = newDeviceInfo.ConfigurationVersion;
            FirmwareVersion = newDeviceInfo.FirmwareVersion;
            FirmwareRevision = newDeviceInfo.FirmwareRevision;
            ActiveSim = newDeviceInfo.ActiveSim;
            // The raw SIM status numbers are cast straight to SimStatus, as in Create.
            Sim1Status = (SimStatus)newDeviceInfo.Sim1Status;
            Sim2Status = (SimStatus)newDeviceInfo.Sim2Status;
            ActiveSimRetryLeft = newDeviceInfo.ActiveSimRetryLeft;
            KeywordSupported = newDeviceInfo.KeywordSupported;
            Authorized = newDeviceInfo.Authorized;
            ActiveSimLockEnabled = newDeviceInfo.ActiveSimLockEnabled;
            ReadRecordsEnabled = newDeviceInfo.ReadRecordsEnabled;
            FwHwFeatures = newDeviceInfo.FwHwFeatures;
            HardwareInfo = newDeviceInfo.HardwareInfo;
            SpecId = newDeviceInfo.SpecId;
            SupportXimMinification = newDeviceInfo.SupportXimMinification;
            // DeviceFeatures is rebuilt from the new info and replaces the previous object.
            DeviceFeatures = DeviceFeaturesFactory.Create(newDeviceInfo);
            return Result.Ok();
        }

        /// <summary>
        /// Always returns Ok. The null branch sets the same empty values that Create uses when no
        /// configuration is matched: Supported false, empty strings, Guid.Empty and a null key.
        /// </summary>
        public Result UpdateConfiguration(ExistingConfigurationVersion supportedConfiguration)
        {
            if (supportedConfiguration != null)
            {
                Supported = true;
                SupportedVersion = supportedConfiguration.SoftwareVersion;
                FmType = supportedConfiguration.FmType;
                ConfigurationIdentity = supportedConfiguration.Identity;
                Key = supportedConfiguration.Key;
            }
            else
            {
                Supported = false;
                SupportedVersion = string.Empty;
                FmType = string.Empty;
                ConfigurationIdentity = new Guid();
                Key = null;
            }

            return Result.Ok();
        }
    }
}
