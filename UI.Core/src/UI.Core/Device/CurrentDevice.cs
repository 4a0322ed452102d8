/*
 * Represents the device the application is working with, either live or from a stored
 * configuration. InitializeOnline copies a ConnectedDevice's properties, and InitializeOffline
 * fills them from an ExistingConfigurationVersion with fixed defaults. Both reset ProtocolVersion
 * to 0.0 and StatusProtocolFeatures to None, and both mark Initialized true. UpdateProtocolVersion
 * later records the protocol version the device reports. The three SetConfigurationType methods
 * make sure every call produces a ConfigurationType change notification.
 */
using System;
using Configuration.Generator;
using UI.Core.Communication.DeviceExceptionalFeatures;
using UI.Core.Conventions;
using UI.Core.Helpers;

namespace UI.Core.Device
{
    public class CurrentDevice : DeviceBase
    {
        private bool _initialized;
        private Version _protocolVersion;
        private StatusProtocolFeatures _statusProtocolFeatures;

        public bool Initialized
        {
            get { return _initialized; }
            set { SetProperty(ref _initialized, value); }
        }

        public Version ProtocolVersion
        {
            get { return _protocolVersion; }
            set { SetProperty(ref _protocolVersion, value); }
        }

        public StatusProtocolFeatures StatusProtocolFeatures
        {
            get { return _statusProtocolFeatures; }
            set { SetProperty(ref _statusProtocolFeatures, value); }
        }

        /// <summary>
        /// If the type already is Online, the property is not reassigned and only the notification
        /// is raised, so listeners refresh even when the value is unchanged.
        /// </summary>
        public void SetConfigurationTypeOnline()
        {
            if (ConfigurationType == ConfigurationType.Online)
            {
                OnPropertyChanged("ConfigurationType");
            }
            else
            {
                ConfigurationType = ConfigurationType.Online;
            }
        }

        public void SetConfigurationTypeOffline()
        {
            if (ConfigurationType == ConfigurationType.Offline)
            {
                OnPropertyChanged("ConfigurationType");
            }
            else
            {
                ConfigurationType = ConfigurationType.Offline;
            }
        }

        /// <summary>
        /// In the already-NotSet branch the DeviceBase setter is bypassed, so its EnableAll call on
        /// FwHwFeatures does not run again.
        /// </summary>
        public void SetConfigurationTypeNotSet()
        {
            if (ConfigurationType == ConfigurationType.NotSet)
            {
                OnPropertyChanged("ConfigurationType");
            }
            else
            {
                ConfigurationType = ConfigurationType.NotSet;
            }
        }

        /// <summary>
        /// HardwareInfo (an array), Key and DeviceFeatures are assigned by reference, so this
        /// device and the source ConnectedDevice point at the same objects.
        /// </summary>
        public void InitializeOnline(ConnectedDevice device)
        {
            Identity = device.Identity;
            DeviceName = device.DeviceName;
            Port = device.Port;
            HardwareVersion = device.HardwareVersion;
            FmType = device.FmType;
            Imei = device.Imei;
            ConfigurationVersion = device.ConfigurationVersion;
            FirmwareVersion = device.FirmwareVersion;
            FirmwareRevision = device.FirmwareRevision;
            ActiveSim = device.ActiveSim;
            Sim1Status = device.Sim1Status;
            Sim2Status = device.Sim2Status;
            ActiveSimRetryLeft = device.ActiveSimRetryLeft;
            Supported = device.Supported;
            InfoAvailable = device.InfoAvailable;
            SupportedVersion = device.SupportedVersion;
            ConnectionType = device.ConnectionType;
            ConfigurationSecured = device.ConfigurationSecured;
            KeywordSupported = device.KeywordSupported;
            Keyword = device.Keyword;
            ActiveSimLockEnabled = device.ActiveSimLockEnabled;
            ReadRecordsEnabled = device.ReadRecordsEnabled; 
            FwHwFeatures = device.FwHwFeatures;
            Authorized = device.Authorized;
            Key = device.Key;
            ConfigurationIdentity = device.ConfigurationIdentity;
            // These two values are not taken from the ConnectedDevice. They restart at 0.0 and
            // None until the device reports them, e.g. through UpdateProtocolVersion.
            ProtocolVersion = new Version(0, 0);
            StatusProtocolFeatures = StatusProtocolFeatures.None;
            HardwareInfo = device.HardwareInfo;
            Initialized = true;
            SupportXimMinification = device.SupportXimMinification;
            DeviceFeatures = device.DeviceFeatures;
            SpecId = device.SpecId;
        }

        /// <summary>
        /// The configuration's SoftwareVersion must parse as a Version, because new Version(string)
        /// throws otherwise. If it throws, the properties assigned before that line keep their new
        /// values. ConnectionType is not assigned here and keeps whatever it held before.
        /// </summary>
        public void InitializeOffline(ExistingConfigurationVersion configuration)
        {
            Identity = configuration.Identity;
            DeviceName = string.Empty;
            Port = string.Empty;
            HardwareVersion = configuration.HardwareVersion;
            FmType = configuration.FmType;
            Imei = string.Empty;
            ConfigurationVersion = new Version(configuration.SoftwareVersion);
            FirmwareVersion = null;
            FirmwareRevision = string.Empty;
            ActiveSim = 1;
            Sim1Status = SimStatus.Unknown;
            Sim2Status = SimStatus.Unknown;
            ActiveSimRetryLeft = 0;
            Supported = true;
            InfoAvailable = true;
            SupportedVersion = configuration.SoftwareVersion;
            ConfigurationSecured = false;
            KeywordSupported = false;
            Keyword = string.Empty;
            ActiveSimLockEnabled = false;
            ReadRecordsEnabled = false;
            // A fresh FwHwFeatures with everything enabled is used, since no device has reported
            // its features.
            FwHwFeatures = new FwHwFeatures();
            FwHwFeatures.EnableAll();
            Authorized = false;
            Key = configuration.Key;
            ConfigurationIdentity = configuration.Identity;
            ProtocolVersion = new Version(0, 0);
            StatusProtocolFeatures = StatusProtocolFeatures.None;
            HardwareInfo = null;
            Initialized = true;
            SupportXimMinification = false;
            DeviceFeatures = new OfflineFeatures();
            // Without a key, SpecId falls back to 0.
            SpecId = configuration.Key?.SpecId ?? 0;
        }

        /// <summary>
        /// Reads the major number from the first byte and the minor number from the second, e.g.
        /// {3, 1} gives 3.1. Any further bytes are ignored. A null or one-byte array throws inside
        /// the try, and the version falls back to new Version(), which is 0.0.
        /// </summary>
        public void UpdateProtocolVersion(byte[] bytes)
        {
            try
            {
                ProtocolVersion = new Version(bytes[0], bytes[1]);
            }
            catch
            {
                ProtocolVersion = new Version();
            }
        }
    }
}
