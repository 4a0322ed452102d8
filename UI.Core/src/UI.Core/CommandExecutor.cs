using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator.Shared.XmlModels;
using FMB.Portation;
using log4net;
using SerialPortWrapper;
using Jalterex.FirmwareUpdater;
using Jalterex.FirmwareUpdater.Events;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using UI.Core.Communication;
using UI.Core.Communication.ConnectionManagers;
using UI.Core.Communication.Events;
using UI.Core.Communication.Events.CertificateUpload;
using UI.Core.Communication.Events.FileDownload;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Models.FileManagement;
using UI.Core.Conventions;
using UI.Core.Device;
using UI.Core.EventMessenger;
using UI.Core.Factory;
using UI.Core.Helpers.Types;
using UI.Core.Helpers.Writers;
using Jalterex.Firmware;

namespace UI.Core
{
    public sealed class CommandExecutor : ViewModel, ICommunication, IDeviceInfo, ISecurity, IInternalStatus, IBluetoothDiscoverable, ICapture, IToggle
    {
        private readonly CurrentDevice _currentDevice = ResourceLocator.Find<CurrentDevice>(nameof(CurrentDevice), false);
        private readonly IConnectionManager _serialPortManager = Communication.ConnectionManagers.ConnectionManager.CreateSerial();
        private readonly IConnectionManager _blueToothManager = Communication.ConnectionManagers.ConnectionManager.CreateBlueTooth();

        private CancellationTokenSource _cancellationTokenSource;

        private bool _isBusy;

        public CommandExecutor()
        {
            DisconnectAsyncCommand = new AsyncCommand(OnDisconnectAsyncCommand);
        }

        public event ReadRecordsEventHandler ReadRecords;

        public AsyncCommand DisconnectAsyncCommand { get; }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private CancellationTokenSource LinkCancellationToken(CancellationToken cancellationToken)
        {
            if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource = new CancellationTokenSource();
            }

            return CancellationTokenSource.CreateLinkedTokenSource(_cancellationTokenSource.Token, cancellationToken);
        }

        private Result<IConnectionManager> ConnectionManager(bool requireInitialized, ConnectionType? connectionType = null)
        {
            ConnectionType Type(ConnectionType? type)
            {
                return type ?? _currentDevice.ConnectionType;
            }
            IConnectionManager Get(ConnectionType type)
            {
                switch (type)
                {
                    case ConnectionType.Serial:
                        _serialPortManager.UpdateProtocolVersion(_currentDevice.ProtocolVersion);
                        _serialPortManager.UpdateStatusProtocolFeatures(_currentDevice.StatusProtocolFeatures);
                        return _serialPortManager;
                    case ConnectionType.Bluetooth:
                        _blueToothManager.UpdateProtocolVersion(_currentDevice.ProtocolVersion);
                        _blueToothManager.UpdateStatusProtocolFeatures(_currentDevice.StatusProtocolFeatures);
                        return _blueToothManager;
                    default: return null;
                }
            }

            var type = Type(connectionType);

            if (requireInitialized)
            {
                if (!_currentDevice.Initialized) return Result.Fail<IConnectionManager>("Device not connected");
                if (_currentDevice.ConnectionType != type) return Result.Fail<IConnectionManager>("Invalid connection");
            }

            var manager = Get(type);

            if (manager == null) return Result.Fail<IConnectionManager>("Invalid connection");

            return Result.Ok(manager);
        }

        public async Task<Result<List<ResponseValue>>> OnGetInternalStatus(CancellationToken cancellationToken)
        {
            await WaitWhileBusy("Error", CancellationToken.None).ConfigureAwait(false);
            return await ConnectionManager(true).OnSuccess(x => x.GetInternalDeviceStatus(LinkCancellationToken(cancellationToken).Token)).ConfigureAwait(false);
        }

        public async Task<Result<List<ResponseValue>>> OnGetExtendedStatusGroup(ExtendedStatusDataGroup extendedStatusDataGroup, CancellationToken cancellationToken)
        {
            await WaitWhileBusy("Error", CancellationToken.None).ConfigureAwait(false);
            return await ConnectionManager(true).OnSuccess(x => x.GetExtendedDeviceStatus(extendedStatusDataGroup, LinkCancellationToken(cancellationToken).Token)).ConfigureAwait(false);
        }

        public Task<Result<List<ResponseValue>>> OnGetIoStatus(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetIoDeviceStatus(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<List<ResponseValue>>> OnGetObdStatus(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetObdDeviceStatus(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<List<ResponseValue>>> OnGetLvcanStatus(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetLvcanDeviceStatus(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<List<CertificateInDeviceInfo>>> ListExistingCertificateFiles(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ListExistingCertificateFiles(cancellationToken));
        }

        public Task<Result> OnFormatMicroSd(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.FormatMicroSd(cancellationToken));
        }

        public Task<Result<DeviceInfo>> OnGetDeviceInfoFromPort(string port, ConnectionType connectionType, CancellationToken cancellationToken)
        {
            return ConnectionManager(false, connectionType).OnSuccess(x => x.GetDeviceInfoFromPort(port, LinkCancellationToken(cancellationToken).Token));
        }

        public async Task<Result> OnConnectAsyncCommand(CancellationToken cancellationToken, bool ignoreInitialization = false)
        {

            if (!_currentDevice.Initialized && !ignoreInitialization) return Result.Fail<DeviceInfo>("Device not connected");

            if (_currentDevice.Connected) await OnDisconnectInternal(cancellationToken).ConfigureAwait(false);

            return await ConnectionManager(false, _currentDevice.ConnectionType)
                    .OnSuccess(connectionManager => connectionManager.Connect(_currentDevice.Port, LinkCancellationToken(cancellationToken).Token))
                    .OnSuccess(() =>
                    {
                        _currentDevice.Initialized = true;
                        _currentDevice.Connected = true;
                    })
                    .OnFailure(() =>
                    {
                        _currentDevice.Initialized = false;
                    })
                    .ConfigureAwait(false);
        }

        public Task<Result> OnDisconnectAsyncCommand(CancellationToken cancellationToken)
        {
            if (!_currentDevice.Initialized) return Task.FromResult(Result.Fail("Device not connected"));

            return OnDisconnectInternal(cancellationToken);
        }

        private Task<Result> OnDisconnectInternal(CancellationToken cancellationToken)
        {
            _cancellationTokenSource?.Cancel();
            
            return ConnectionManager(false)
                .OnSuccess(x => x.Disconnect(_currentDevice.Port, cancellationToken))
                .OnSuccess(() =>
                {
                    _currentDevice.Connected = false;
                    _currentDevice.Initialized = false;
                });
        }

        public Task<Result<List<ResponseValue>>> OnReadConfigurationAsyncCommand(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ReadConfiguration(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result> OnStoreConfigurationAsyncCommand(Dictionary<int, object> trackItems, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.StoreConfiguration(trackItems, _currentDevice.DeviceFeatures, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result> OnStoreConfigurationToFileAsyncCommand(Result<Configuration.Generator.Shared.XmlModels.Configuration> configurationResult, string filePath, CancellationToken cancellationToken)
        {
            if (configurationResult.IsFailure)
            {
                return Task.FromResult(Result.Fail(configurationResult.Error));
            }

            Configuration.Generator.Shared.XmlModels.Configuration configuration = configurationResult.Value;

            if (string.IsNullOrEmpty(configuration.FmType))
            {
                return Task.FromResult(Result.Fail("Can't save configuration"));
            }

            var configurationPortation = new ConfigurationPortation()
            {
                Version = configuration.Version,
                HwVersion = configuration.HwVersion,
                Title = configuration.Title,
                MinConfiguratorVersion = configuration.MinimumConfiguratorVersion,
                FmType = configuration.FmType,
                SpecId = configuration.SpecId
            };

            var resultTrackItems = PropertyVault.Default.GetCurrentValues();

            foreach (var trackItem in resultTrackItems.Value.OrderBy(x => x.Key))
            {
                var configurationPortationItem = new ConfigurationPortationItem()
                {
                    Id = trackItem.Key,
                    Value = TypeConverterToString.ConvertValue(trackItem.Value)
                };

                configurationPortation.ConfigurationPortationItems.Add(configurationPortationItem);
            }

            if (configuration.Keyword != null)
            {
                var keywordItem = configurationPortation.ConfigurationPortationItems.FirstOrDefault(x => x.Id == configuration.Keyword.ParameterId);

                if (_currentDevice.Initialized && _currentDevice.KeywordSupported)
                {
                    if (keywordItem != null)
                    {
                        keywordItem.Value = _currentDevice.Keyword;
                    }
                    else
                    {
                        keywordItem = new ConfigurationPortationItem()
                        {
                            Id = configuration.Keyword.ParameterId,
                            Value = _currentDevice.Keyword
                        };

                        configurationPortation.ConfigurationPortationItems.Add(keywordItem);
                    }
                }

                if (keywordItem != null && string.IsNullOrEmpty(keywordItem.Value))
                {
                    configurationPortation.ConfigurationPortationItems.Remove(keywordItem);
                }
            }

            return Task.FromResult(FileStore.Instance.SemiColonSeparatedSerialize(configurationPortation, filePath, true));
        }



        public Task<Result> OnResetToDefaultAsyncCommand(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ResetToDefault(LinkCancellationToken(cancellationToken).Token));
        }

        public async Task<FirmwareUpdateResult> UpdateFirmware(FirmwareConfiguration configuration, CancellationToken cancellationToken)
        {
            var connectionResult = ConnectionManager(true);
            
            if (connectionResult.IsFailure) return FirmwareUpdateResult.UpdateFailed();

            var connectionManager = connectionResult.Value;


            if (_currentDevice.DeviceFeatures.UartBootModeSupported())
            {
                var bootModeResult = await connectionManager.GetUartBootModeStatus(cancellationToken);

                if (bootModeResult.IsFailure) return FirmwareUpdateResult.UpdateFailed();

                switch (bootModeResult.Value)
                {
                    case UartBootModeStatusType.FotaRunning: return FirmwareUpdateResult.FotaRunning();
                    case UartBootModeStatusType.NoSdCard: return FirmwareUpdateResult.NoSdCard();
                    case UartBootModeStatusType.AnotherPortRunning: return FirmwareUpdateResult.AnotherPortRunning();
                    case UartBootModeStatusType.NoFreeSpace: return FirmwareUpdateResult.NoFreeSpace();
                }
            }

            var link = await connectionManager.LockAsync(cancellationToken);

            var address = link.Link.Address;

            try
            {
                if (link.Link.Connected) link.Link.Close();

                Messenger.Instance.Send(new FirmwareUpdatedEventArgs(address, FirmwareUpdateState.Initializing));

                var imagePath = configuration.FilePath;
                FrameContainer container;

                try
                {
                    container = ContainerLoader.FromFile(imagePath);

                    if (configuration.SupportXimMinification)
                    {
                        container = ExtractMinifiedContainer(container);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to load firmware image.", ex);
                    return FirmwareUpdateResult.InvalidFw();
                }

                var port = PortFactory.Default.Create(address, Jalterex.FirmwareUpdater.DeviceType.Ble);
                Jalterex.FirmwareUpdater.Device device;
                try
                {
                    device = await DeviceInfoAsyncOperator.DeviceInfoAsync(port, -1, cancellationToken).ConfigureAwait(false);
                }
                catch (DeviceNotConnectedException)
                {
                    return FirmwareUpdateResult.UpdateFailed();
                }

                if (device.IMEI != configuration.IMEI)
                    return FirmwareUpdateResult.InvalidImei();

                try
                {
                    await ValidateVersionOperator.ValidateVersionAsync(port, device, container, -1, cancellationToken).ConfigureAwait(false);
                }
                catch (ValidateVersionException ex)
                {
                    switch (ex.Error)
                    {
                        case ValidateVersionError.Canceled: return FirmwareUpdateResult.Cancelled();
                        case ValidateVersionError.IMEI: return FirmwareUpdateResult.InvalidImei();
                        case ValidateVersionError.FwNotMatch: return FirmwareUpdateResult.FwNotMatch();
                        case ValidateVersionError.FwMustBeExtended: return FirmwareUpdateResult.FwUpdateMustBeExtended();
                        case ValidateVersionError.Version: return FirmwareUpdateResult.NotAcceptedVersion();
                        case ValidateVersionError.DeviceId: return FirmwareUpdateResult.NotAcceptedDeviceId();
                        case ValidateVersionError.SpecId: return FirmwareUpdateResult.NotAcceptedSpecId();
                        default: return FirmwareUpdateResult.NotAcceptedUnknown();
                    }
                }

                var events = new FlashOperationEvents();
                events.Notification += (o, e) =>
                {
                    switch (e.State)
                    {
                        case FlashOperationState.UartMode when e is FlashOperationCompletedEventArgs:
                            
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(address, FirmwareUpdateState.UartMode));

                            break;
                        case FlashOperationState.TransmittionStart when e is FlashOperationStartEventArgs:
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(address, FirmwareUpdateState.TransmittionStart));
                            break;
                        case FlashOperationState.Transmiting when e is FlashOperationProgressEventArgs p:
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(address, FirmwareUpdateState.Transmiting, 100 * p.Index / p.Count));
                            break;
                        case FlashOperationState.TransmittionEnd when e is FlashOperationCompletedEventArgs:
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(address, FirmwareUpdateState.TransmittionEnd));
                            break;
                        case FlashOperationState.WakingUp:
                            if (!_currentDevice.WorksFromBatteryOnly && e is FlashOperationStartEventArgs)
                            {
                                Messenger.Instance.Send(new FirmwareUpdatedEventArgs(address, FirmwareUpdateState.Rebooting));
                            }
                            else if (!_currentDevice.WorksFromBatteryOnly && e is FlashOperationCompletedEventArgs)
                            {
                                Messenger.Instance.Send(new FirmwareUpdatedEventArgs(address, FirmwareUpdateState.Reconnected));
                            }
                            break;
                    }
                };

                try
                {
                    await FlashAsyncOperator.FlashAsync(port, imagePath, container, events, -1, cancellationToken).ConfigureAwait(false);

                    return FirmwareUpdateResult.Ok();
                }
                catch (FlashOperationFailedException)
                {
                    return FirmwareUpdateResult.UpdateFailed();
                }
            }
            finally
            {
                try
                {
                    await link.Link.OpenAsync(address, CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Log.Error("Reconnect after flashing failed.", ex);
                }

                link.Dispose();
            }
        }

        public async Task<Result> OnReadRecordsAsyncCommand(FileInfo fileInfo, CancellationToken cancellationToken, bool canDeleteRecords)
        {
            var connectionResult = ConnectionManager(true);

            if (connectionResult.IsFailure) return connectionResult;

            var connectionManager = connectionResult.Value;

            try
            {
                Messenger.Instance.Subscribe<TransmissionEventArgs>(GetType(), OnTransmissionStateChanged);

                return await connectionManager.ReadRecords(_currentDevice.Imei, fileInfo, LinkCancellationToken(cancellationToken).Token, canDeleteRecords).ConfigureAwait(false);
            }
            finally
            {
                Messenger.Instance.UnSubscribe<TransmissionEventArgs>(GetType());
            }
        }

        public Task<Result> OnRebootAsyncCommand(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.Reboot(cancellationToken));
        }

        private void OnTransmissionStateChanged(TransmissionEventArgs args)
        {
            switch (args.State)
            {
                case TransmissionState.Initializing:
                    ReadRecords?.Invoke(this, new ReadRecordsEventArgs(ReadRecordsState.Initializing));
                    break;
                case TransmissionState.TransmissionTotalDataCount:
                    ReadRecords?.Invoke(this, new ReadRecordsEventArgs(ReadRecordsState.TotalRecordsCount, args.Progress));
                    break;
                case TransmissionState.TransmissionCorruptedDataCount:
                    ReadRecords?.Invoke(this, new ReadRecordsEventArgs(ReadRecordsState.CorruptedRecordsCount, args.Progress));
                    break;
                case TransmissionState.TransmissionValidDataCount:
                    ReadRecords?.Invoke(this, new ReadRecordsEventArgs(ReadRecordsState.ValidRecordsCount, args.Progress));
                    break;
                case TransmissionState.TransmissionEnded:
                    ReadRecords?.Invoke(this, new ReadRecordsEventArgs(ReadRecordsState.TransmittionEnd));
                    break;
            }
        }

        public Task<Result<DeviceInfo>> OnGetDeviceInfo(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetDeviceInfo(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<SimOperationInfo>> OnSimPinOperationAsyncCommand(SimPinOperationCode operationCode, string currentPin, string newPin, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.SimPinOperation(_currentDevice.Port, operationCode, currentPin, newPin, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result> OnResetSentData(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ResetSentData(LinkCancellationToken(cancellationToken).Token));
        }
        public Task<Result> OnResetReceivedData(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ResetReceivedData(LinkCancellationToken(cancellationToken).Token));
        }
        public Task<Result> OnResetReceivedSms(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ResetReceivedSms(LinkCancellationToken(cancellationToken).Token));
        }
        public Task<Result> OnResetSentSms(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ResetSentSms(LinkCancellationToken(cancellationToken).Token));
        }
        public Task<Result<KeywordInfo>> SetKeyword(string keyword, string keywordRepeat, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.SetKeyword(keyword, keywordRepeat, LinkCancellationToken(cancellationToken).Token)).OnSuccess(x =>
            {
                _currentDevice.Keyword = keyword;
            });
        }
        public Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.EnterKeyword(keyword, LinkCancellationToken(cancellationToken).Token));
        }
        public Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetKeywordStatus(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<KeywordInfo>> GetKeywordStatus(string target, bool disableLog, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetKeywordStatus(target, disableLog, LinkCancellationToken(cancellationToken).Token));
        }
        public Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.RemoveKeyword(LinkCancellationToken(cancellationToken).Token)).OnSuccess(x =>
            {
                _currentDevice.Keyword = null;
            });
        }
        public Task<Result<KeywordInfo>> ChangeKeyword(string oldKeyword, string newKeyword, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ChangeKeyword(oldKeyword, newKeyword, LinkCancellationToken(cancellationToken).Token)).OnSuccess(x =>
            {
                _currentDevice.Keyword = newKeyword;
            });
        }
        public Task<Result<string>> OnGetUnlockCode(string target, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetUnlockCode(target, LinkCancellationToken(cancellationToken).Token));
        }
        public Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.UnlockDevice(code, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<byte[]>> GetSenorsIds(UI.Core.Helpers.Enums.SensorType sensorType, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetSenorsIds(sensorType, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> EnableDiscoverable(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.EnableDiscoverable(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> StartScan(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.StartScan(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> StopScan(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.StopScan(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> GetScanState(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetScanState(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> GetDiscoveredList(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetDiscoveredList(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> GetPairedList(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetPairedList(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> StartPairing(string address, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.StartPairing(address, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> GetPairingStatus(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetPairingStatus(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> EnterPin(string pin, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.EnterPin(pin, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> ClearAllPairedList(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ClearAllPairedList(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<BluetoothControlInfo>> ClearPairedByAddress(string address, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ClearPairedByAddress(address, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<List<ResponseValue>>> DiscoverBleDevices(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.DiscoverBleDevices(LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<List<ResponseValue>>> GetBleServices(byte[] address, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.GetBleServices(address, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result<StringBuilder>> CaptureLog(TimeSpan captureTime, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.CaptureLog(captureTime, LinkCancellationToken(cancellationToken).Token));
        }

        public async Task<Result> CaptureDump(string directoryPath, CancellationToken cancellationToken)
        {
            var waitResult = await WaitWhileBusy("Capture dump cancelled", cancellationToken);
            if (waitResult.IsFailure)
                return waitResult;

            _isBusy = true;
            try
            {
                var filesDumpStructureResult = await ConnectionManager(true)
                     .OnSuccess(x => x.GetDumpFilesStructure(LinkCancellationToken(cancellationToken).Token)).ConfigureAwait(false);

                if (filesDumpStructureResult.IsFailure)
                    return filesDumpStructureResult;

                var totalDownloaded = 0;
                var fileNames = filesDumpStructureResult.Value.FileNames;
                if (fileNames.Count == 0)
                    return Result.Fail("There are no dump files to download.", Log);

                for (int fileIndex = 0; fileIndex < fileNames.Count; fileIndex++)
                {
                    var fileName = fileNames[fileIndex];
                    var path = $"{filesDumpStructureResult.Value.RootDirectory}{fileName}";

                    Messenger.Instance.Send(new DownloadFileEventArgs(fileIndex + 1, fileNames.Count));

                    var dumpPath = Path.Combine(directoryPath, fileName);

                    if (!IsInsideDirectory(directoryPath, dumpPath))
                    {
                        Log.WarnFormat($"Skipping dump file with invalid name : {fileName}");
                        continue;
                    }

                    var downloadResult = await ConnectionManager(true)
                    .OnSuccess(x => x.DownloadFileFromPath(path, LinkCancellationToken(cancellationToken).Token))
                    .ConfigureAwait(false);

                    if (downloadResult.IsFailure)
                    {
                        Log.WarnFormat($"Failed to download dump file : {fileName}");
                        continue;
                    }

                    var downloadItem = downloadResult.Value;

                    if (!downloadItem.IsValid)
                        return Result.Fail("Invalid file", Log);

                    var saved = FileStore.Instance.Save(dumpPath, downloadItem.FileBytes);

                    await ConnectionManager(true).OnSuccess(x => x.SendDownloadCompletedAck(true, LinkCancellationToken(cancellationToken).Token)).ConfigureAwait(false);
                    if (saved)
                        totalDownloaded++;
                }

                if (totalDownloaded > 0)
                    return Result.Ok();
                else
                    return Result.Fail("Failed to download dump", Log);
            }
            finally
            {
                _isBusy = false;
            }
        }

        public Task<Result> StartCaptureAcc(int accCaptureTime, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.StartCaptureAcc(accCaptureTime, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result> StopCaptureAcc(CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.StopCaptureAcc(LinkCancellationToken(cancellationToken).Token));
        }

        public async Task<Result<List<UI.Core.Communication.Responses.AdvancedResponses.Parsers.AccResult>>> UploadAccData(string logDir, CancellationToken cancellationToken)
        {
            var resultList = await ConnectionManager(true).OnSuccess(x => x.UploadAccData(_currentDevice.Imei, logDir, LinkCancellationToken(cancellationToken).Token)).ConfigureAwait(false);
            if (resultList.IsFailure) return resultList;

            var writer = new TextFileWriter(new FileInfo(new DeviceDataExport.AccelerometerExport(_currentDevice.FmType, _currentDevice.Imei, logDir).LogPath));
            foreach (var result in resultList.Value)
            {
                var currentDate = result.DateTime;
                int ms = 0;
                foreach (var coordinate in result.AccCoordinates)
                {
                    writer.Write(string.Format("{0:yyyy-MM-dd HH:mm:ss}:{1:0000};{2};{3};{4}", currentDate, ms, coordinate.X, coordinate.Y, coordinate.Z));
                    writer.Write(Environment.NewLine);
                    ms += 40;
                    if (ms >= 1000)
                    {
                        currentDate = currentDate.AddSeconds(1);
                        ms -= 1000;
                    }
                }
            }
            writer.Save();

            return resultList;
        }

        public Task<Result> ToggleOnDout(int id, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ToggleOnDout(id, LinkCancellationToken(cancellationToken).Token));
        }

        public Task<Result> ToggleOffDout(int id, CancellationToken cancellationToken)
        {
            return ConnectionManager(true).OnSuccess(x => x.ToggleOffDout(id, LinkCancellationToken(cancellationToken).Token));
        }

        public async Task<Result> UploadCertificateFilesToDevice(string[] paths, CancellationToken cancellationToken)
        {
            int currentFile = 1;
            foreach (var filePath in paths)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return Result.Fail("Certificates uploading cancelled");
                }

                Messenger.Instance.Send(new CertificateUploadingFileEventArgs(currentFile, paths.Length));

                Log.Info($"Notifying device that certificate file will be uploaded. File: '{filePath}'");
                var notificationResult = await ConnectionManager(true).OnSuccess(x => x.NotifyDeviceWithUploading(filePath, cancellationToken)).ConfigureAwait(false);
                if (notificationResult.IsFailure)
                {
                    return notificationResult;
                }

                Log.Info($"Uploading certificate file '{filePath}'");
                var result = await ConnectionManager(true).OnSuccess(x => x.HandleFileDataSending(File.ReadAllBytes(filePath), notificationResult.Value, cancellationToken)).ConfigureAwait(false);
                if (result.IsFailure)
                {
                    return result;
                }

                Log.Info($"File '{filePath}' was successfully uploaded");

                currentFile++;
            }

            return Result.Ok();
        }

        public async Task<Result> DownloadCertificateFilesFromDevice(List<string> certificateFilesPaths, string fileSavePath, CancellationToken cancellationToken)
        {
            var waitResult = await WaitWhileBusy("Certificate files downloading was canceled.", cancellationToken).ConfigureAwait(false);
            if (!waitResult.IsSuccess)
                return waitResult;

            _isBusy = true;
            try
            {
                int currentFile = 1;

                foreach (var certFilePath in certificateFilesPaths)
                {
                    Log.Info($"Downloading certificate file '{certFilePath}'");
                    Messenger.Instance.Send(new DownloadFileEventArgs(currentFile, certificateFilesPaths.Count));
                    var downloadResult = await ConnectionManager(true)
                    .OnSuccess(x => x.DownloadFileFromPath(certFilePath, cancellationToken))
                    .ConfigureAwait(false);

                    if (downloadResult.IsFailure)
                        return Result.Fail($"Error occured while downloading file '{Path.GetFileName(certFilePath)}': {downloadResult.Error} (all files prior to this one were saved). ");

                    var downloadItem = downloadResult.Value;

                    if (!downloadItem.IsValid)
                        return Result.Fail($"Downloaded file '{Path.GetFileName(certFilePath)}' is invalid. Files prior to this one were saved.");

                    var saved = FileStore.Instance.Save(Path.Combine(fileSavePath, Path.GetFileName(certFilePath)), downloadItem.FileBytes);

                    await ConnectionManager(true).OnSuccess(x => x.SendDownloadCompletedAck(true, cancellationToken)).ConfigureAwait(false);
                    if (!saved)
                        return Result.Fail($"Failed to save file '{Path.GetFileName(certFilePath)}'. Files prior to this one were saved.");
                    Log.Info($"Certificate file '{certFilePath}' was successfully downloaded.");
                    currentFile++;
                }
            }
            finally
            {
                _isBusy = false;
            }

            return Result.Ok();
        }

        public async Task<Result> DownloadFileFromDevice(string fileToSavePath, string fileInDevicePath, CancellationToken cancellationToken)
        {
            var waitResult = await WaitWhileBusy("File downloading was canceled.", cancellationToken).ConfigureAwait(false);
            if (!waitResult.IsSuccess)
                return waitResult;

            _isBusy = true;
            try
            {
                var downloadResult = await ConnectionManager(true)
                    .OnSuccess(x => x.DownloadFileFromPath(fileInDevicePath, cancellationToken))
                    .ConfigureAwait(false);

                if (downloadResult.IsFailure)
                    return Result.Fail($"Error occured while downloading file '{Path.GetFileName(fileInDevicePath)}': {downloadResult.Error}. ");

                var downloadItem = downloadResult.Value;

                if (!downloadItem.IsValid)
                    return Result.Fail($"Downloaded file {fileInDevicePath} is invalid.");

                var saved = FileStore.Instance.Save(fileToSavePath, downloadItem.FileBytes);

                await ConnectionManager(true).OnSuccess(x => x.SendDownloadCompletedAck(true, cancellationToken)).ConfigureAwait(false);
                if (!saved)
                    return Result.Fail($"Failed to save file '{fileToSavePath}'.");
                Log.Info($"File '{fileInDevicePath}' was successfully downloaded.");
            }
            finally
            {
                _isBusy = false;
            }

            return Result.Ok();
        }

        public async Task<Result> UploadFileToDevice(string fileToUploadPath, string fileInDevicePath, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return Result.Fail("File uploading cancelled");
            }

            Log.Info($"Notifying device that file will be uploaded. File: '{fileToUploadPath}'");
            var notificationResult = await ConnectionManager(true).OnSuccess(x => x.NotifyDeviceWithUploadingFile(fileToUploadPath, fileInDevicePath, cancellationToken)).ConfigureAwait(false);
            if (notificationResult.IsFailure)
            {
                return notificationResult;
            }

            Log.Info($"Uploading file '{fileToUploadPath}'");
            var result = await ConnectionManager(true).OnSuccess(x => x.HandleFileDataSending(File.ReadAllBytes(fileToUploadPath), notificationResult.Value, cancellationToken)).ConfigureAwait(false);
            if (result.IsFailure)
            {
                return result;
            }
            Log.Info($"File '{fileToUploadPath}' was successfully uploaded");

            return Result.Ok();
        }

        public async Task<Result<DeviceFileInfo>> RequestFileInfo(string fileInDevicePath, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return Result.Fail<DeviceFileInfo>("Requesting file info been cancelled");
            }

            return await ConnectionManager(true).OnSuccess(x => x.RequestFileInfo(fileInDevicePath, cancellationToken)).ConfigureAwait(false);
        }
        
        public async Task<Result> DeleteFilesFromDevice(IEnumerable<string> paths, CancellationToken cancellationToken)
        {
            var waitResult = await WaitWhileBusy("Deleting was canceled.", cancellationToken).ConfigureAwait(false);
            if (!waitResult.IsSuccess)
                return waitResult;

            _isBusy = true;
            try
            {
                foreach (var path in paths)
                {
                    Log.Info($"Deleting file '{path}'.");
                    Messenger.Instance.Send(new DeleteFileEventArgs(path));
                    var result = await ConnectionManager(true).OnSuccess(x => x.DeleteFilesFromDevice(path, cancellationToken)).ConfigureAwait(false);
                    if (result.IsFailure)
                    {
                        return Result.Fail($"Failed to delete file '{path}'. {result.Error}");
                    }

                    Log.Info($"File '{path}' was successfully deleted.");
                }
            }
            finally
            {
                _isBusy = false;
            }

            return Result.Ok();
        }

        private static bool IsInsideDirectory(string directoryPath, string path)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(directoryPath) ? "." : directoryPath);
            basePath = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private async Task<Result> WaitWhileBusy(string error, CancellationToken cancellationToken)
        {
            try
            {
                while (_isBusy)
                {
                    await Task.Delay(100, cancellationToken).ConfigureAwait(false);
                }
                return Result.Ok();
            }
            catch (OperationCanceledException)
            {
                return Result.Fail(error);
            }
        }

        public async Task<Result<ICollection<ulong>>> GetLoginIds(CancellationToken cancellationToken)
        {
            var connectionResult = ConnectionManager(true);
            if (connectionResult.IsFailure)
                return Result.Fail<ICollection<ulong>>("Error creating connection manager. " + connectionResult.Error + ".");

            return await connectionResult.Value.GetLogInIds(cancellationToken);
        }

        private FrameContainer ExtractMinifiedContainer(FrameContainer fullContainer)
        {
            var fullBytes = fullContainer.Image.Array;
            var offset = fullContainer.Image.Offset;
            var bytes = fullBytes.Skip(offset).Take(fullBytes.Length - offset).ToArray();
            var minSize = XimMinificator.M2M_XIM_GetMinifiedSize(bytes, bytes.Length);
            var minimizedBytes = new byte[minSize];
            XimMinificator.M2M_XIM_Minificator(bytes, bytes.Length, minimizedBytes, minimizedBytes.Length);
            var segment = new ArraySegment<byte>(minimizedBytes, 0, minSize);

            return new FrameContainer(fullContainer.Version, fullContainer.DeviceId, fullContainer.SpecId, segment, fullContainer.Devices, fullContainer.Firmwares, fullContainer.Properties, fullContainer.Frames);
        }
    }
}
