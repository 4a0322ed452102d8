/*
 * Holds the observable state shared by the device models. Each property writes its private field
 * through SetProperty from the Model base. ConnectedDevice fills these properties from a device
 * info reply, and CurrentDevice copies them from a ConnectedDevice or from an offline
 * configuration. The constructor and the ConfigurationType setter keep FwHwFeatures fully enabled
 * at the start and after a switch to NotSet. Only subclasses can assign SpecId.
 */
using System;
using Configuration.Generator;
using Configuration.Generator.Spec;
using SerialPortWrapper;
using Jalterex.WPF.Base;
using UI.Core.Communication.DeviceExceptionalFeatures;
using UI.Core.Conventions;
using UI.Core.Helpers;

namespace UI.Core.Device
{
    public abstract class DeviceBase : Model
    {
        private Guid _identity;
        private Guid _configurationIdentity;
        private string _deviceName;
        private string _port;
        private HardwareVersion _hardwareVersion;
        private string _fmType;
        private string _imei;
        private Version _configurationVersion;
        private Version _firmwareVersion;
        private string _firmwareRevision;
        private int _activeSim;
        private SimStatus _sim1Status;
        private SimStatus _sim2Status;
        private int _activeSimRetryLeft;
        private bool _supported;
        private bool _infoAvailable;
        private string _supportedVersion;
        private ConnectionType _connectionType;
        private ConfigurationType _configurationType;
        private bool _connected;
        private bool _configurationSecured;
        private bool _keywordSupported;
        private string _keyword;
        private bool _activeSimLockEnabled;
        private bool _readRecordsEnabled;
        private FwHwFeatures _fwHwFeatures;
        private string[] _hardwareInfo;
        private bool _authorized;
        private IKey _key;
        private bool _areParametersLoaded;
        private int _specId;
        private bool _supportXimMinification;
        private IDeviceFeatures _deviceFeatures;
        private bool _worksFromBatteryOnly;

        /// <summary>
        /// Starts with a FwHwFeatures object on which EnableAll has run, so FwHwFeatures is not
        /// null before Create or an Initialize method assigns it.
        /// </summary>
        protected DeviceBase()
        {
            _fwHwFeatures = new FwHwFeatures();
            _fwHwFeatures.EnableAll();
        }

        /// <summary>
        /// Gets a new random value for each ConnectedDevice.Create. Offline, CurrentDevice takes it
        /// from the configuration's Identity, so there it equals ConfigurationIdentity.
        /// </summary>
        public Guid Identity
        {
            get { return _identity; }
            set { SetProperty(ref _identity, value); }
        }

        /// <summary>
        /// Holds the identity of the matched supported configuration, or Guid.Empty when none was
        /// matched.
        /// </summary>
        public Guid ConfigurationIdentity
        {
            get { return _configurationIdentity; }
            set { SetProperty(ref _configurationIdentity, value); }
        }

        /// <summary>
        /// Online both DeviceName and Port hold the port name. Offline both are empty strings.
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
            set { SetProperty(ref _deviceName, value); }
        }

        public string Port
        {
            get { return _port; }
            set { SetProperty(ref _port, value); }
        }

        public HardwareVersion HardwareVersion
        {
            get { return _hardwareVersion; }
            set { SetProperty(ref _hardwareVersion, value); }
        }

        public string FmType
        {
            get { return _fmType; }
            set { SetProperty(ref _fmType, value); }
        }

        public string Imei
        {
            get { return _imei; }
            set { SetProperty(ref _imei, value); }
        }

        /// <summary>
        /// Comes from the device online. Offline it is parsed from the configuration's
        /// SoftwareVersion string.
        /// </summary>
        public Version ConfigurationVersion
        {
            get { return _configurationVersion; }
            set { SetProperty(ref _configurationVersion, value); }
        }

        public string FirmwareRevision
        {
            get { return _firmwareRevision; }
            set { SetProperty(ref _firmwareRevision, value); }
        }

        /// <summary>
        /// Set to null offline.
        /// </summary>
        public Version FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { SetProperty(ref _firmwareVersion, value); }
        }

        /// <summary>
        /// Defaults to 1 offline.
        /// </summary>
        public int ActiveSim
        {
            get { return _activeSim; }
            set { SetProperty(ref _activeSim, value); }
        }

        /// <summary>
        /// Holds a value cast from the raw number in the device info, or Unknown offline.
        /// </summary>
        public SimStatus Sim1Status
        {
            get { return _sim1Status; }
            set { SetProperty(ref _sim1Status, value); }
        }

        public SimStatus Sim2Status
        {
            get { return _sim2Status; }
            set { SetProperty(ref _sim2Status, value); }
        }

        public int ActiveSimRetryLeft
        {
            get { return _activeSimRetryLeft; }
            set { SetProperty(ref _activeSimRetryLeft, value); }
        }

        /// <summary>
        /// True when a supported configuration was matched, in which case SupportedVersion, FmType,
        /// Key and ConfigurationIdentity come from it. Offline it is always true.
        /// </summary>
        public bool Supported
        {
            get { return _supported; }
            set { SetProperty(ref _supported, value); }
        }

        public bool InfoAvailable
        {
            get { return _infoAvailable; }
            set { SetProperty(ref _infoAvailable, value); }
        }

        public string SupportedVersion
        {
            get { return _supportedVersion; }
            set { SetProperty(ref _supportedVersion, value); }
        }

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { SetProperty(ref _connectionType, value); }
        }

        /// <summary>
        /// The value is stored first. Then, if the stored value is NotSet, EnableAll runs on the
        /// current FwHwFeatures object, even when the value did not change. Setting Online or
        /// Offline leaves the features as they are.
        /// </summary>
        public ConfigurationType ConfigurationType
        {
            get { return _configurationType; }
            set
            {
                SetProperty(ref _configurationType, value);
                if (_configurationType == ConfigurationType.NotSet)
                {
                    FwHwFeatures.EnableAll();
                }
            }
        }

        public bool Connected
        {
            get { return _connected; }
            set { SetProperty(ref _connected, value); }
        }

        /// <summary>
        /// ConnectedDevice.Create fills this from Authorized, but UpdateDeviceInfo updates only
        /// Authorized, so the two can differ after an update.
        /// </summary>
        public bool ConfigurationSecured
        {
            get { return _configurationSecured; }
            set { SetProperty(ref _configurationSecured, value); }
        }

        public bool KeywordSupported
        {
            get { return _keywordSupported; }
            set { SetProperty(ref _keywordSupported, value); }
        }

        public string Keyword
        {
            get { return _keyword; }
            set { SetProperty(ref _keyword, value); }
        }

        public bool ActiveSimLockEnabled
        {
            get { return _activeSimLockEnabled; }
            set { SetProperty(ref _activeSimLockEnabled, value); }
        }

        public bool ReadRecordsEnabled
        {
            get { return _readRecordsEnabled; }
            set { SetProperty(ref _readRecordsEnabled, value); }
        }

        public FwHwFeatures FwHwFeatures
        {
            get { return _fwHwFeatures; }
            set { SetProperty(ref _fwHwFeatures, value); }
        }

        public string[] HardwareInfo
        {
            get { return _hardwareInfo; }
            set { SetProperty(ref _hardwareInfo, value); }
        }

        public bool Authorized
        {
            get { return _authorized; }
            set { SetProperty(ref _authorized, value); }
        }

        /// <summary>
        /// Null when no supported configuration was matched. Offline it is the source of SpecId.
        /// </summary>
        public IKey Key
        {
            get { return _key; }
            set { SetProperty(ref _key, value); }
        }

        public bool AreParametersLoaded
        {
            get { return _areParametersLoaded; }
            set { SetProperty(ref _areParametersLoaded, value); }
        }

        /// <summary>
        /// The setter is protected, so only subclasses such as ConnectedDevice and CurrentDevice
        /// assign it.
        /// </summary>
        public int SpecId
        {
            get { return _specId; }
            protected set { SetProperty(ref _specId, value); }
        }

        public bool SupportXimMinification
        {
            get { return _supportXimMinification; }
            set { SetProperty(ref _supportXimMinification, value); }
        }

        /// <summary>
        /// Built by DeviceFeaturesFactory from device info online, or set to an OfflineFeatures
        /// instance offline.
        /// </summary>
        public IDeviceFeatures DeviceFeatures
        {
            get { return _deviceFeatures; }
            set { SetProperty(ref _deviceFeatures, value); }
        }

        public bool WorksFromBatteryOnly
        {
            get { return _worksFromBatteryOnly; }
            set { SetProperty(ref _worksFromBatteryOnly, value); }
        }
    }
}
