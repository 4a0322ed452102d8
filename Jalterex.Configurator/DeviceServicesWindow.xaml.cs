using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FMB.Portation;
using Jalterex.Firmware;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using Microsoft.Win32;
using SerialPortWrapper;
using UI.Core;
using UI.Core.Communication;
using UI.Core.Communication.Events;
using UI.Core.Communication.Events.CertificateUpload;
using UI.Core.Communication.Events.FileDownload;
using UI.Core.Communication.Models.FileManagement;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Conventions;
using UI.Core.Device;
using UI.Core.EventMessenger;
using UI.Core.Helpers.Enums;
using UI.Core.Helpers.Extensions;
using static Jalterex.Configurator.MainWindow;

namespace Jalterex.Configurator
{
    /// <summary>
    /// Runs the connected device's services that CommandExecutor offers, one button a job; each job's result is written
    /// as lines into the results list, its failure is sent as a message, and the progress the jobs send is shown below.
    /// </summary>
    public partial class DeviceServicesWindow : Window
    {
        private const string CertificateFilter = "Certificates and keys (*.pem;*.crt;*.key)|*.pem;*.crt;*.key";
        private const string JsonFilter = "JSON (*.json)|*.json";
        private const string HtmlFilter = "HTML (*.html)|*.html";
        private const string LogFilter = "Log (*.log)|*.log|Text (*.txt)|*.txt";

        private readonly CurrentDevice _currentDevice = ResourceLocator.Find<CurrentDevice>(nameof(CurrentDevice));
        private readonly CommandExecutor _commandExecutor = ResourceLocator.Find<CommandExecutor>(nameof(CommandExecutor));

        private List<ResponseValue> _lastStatus;
        private List<CertificateInDeviceInfo> _certificates = new List<CertificateInDeviceInfo>();

        public DeviceServicesWindow()
        {
            InitializeComponent();

            ExtendedGroup.ItemsSource = Enum.GetValues<ExtendedStatusDataGroup>();
            SensorTypes.ItemsSource = Enum.GetValues<SensorType>();
            SensorTypes.SelectedIndex = 0;
            SimOperations.ItemsSource = Enum.GetValues<SimPinOperationCode>();
            SimOperations.SelectedIndex = 0;

            Messenger.Instance.Subscribe<FirmwareUpdatedEventArgs>(GetType(), OnFirmwareUpdating);
            Messenger.Instance.Subscribe<DownloadFileEventArgs>(GetType(), OnFileDownloading);
            Messenger.Instance.Subscribe<CertificateUploadingFileEventArgs>(GetType(), OnCertificateUploading);
            Messenger.Instance.Subscribe<CertificateUploadingChunkEventArgs>(GetType(), OnChunkUploading);
            Messenger.Instance.Subscribe<CaptureChunkEventArgs>(GetType(), OnChunkDownloading);
            Messenger.Instance.Subscribe<DeleteFileEventArgs>(GetType(), OnFileDeleting);
            _commandExecutor.ReadRecords += OnRecordsReading;
        }

        protected override void OnClosed(EventArgs e)
        {
            Messenger.Instance.UnSubscribe<FirmwareUpdatedEventArgs>(GetType());
            Messenger.Instance.UnSubscribe<DownloadFileEventArgs>(GetType());
            Messenger.Instance.UnSubscribe<CertificateUploadingFileEventArgs>(GetType());
            Messenger.Instance.UnSubscribe<CertificateUploadingChunkEventArgs>(GetType());
            Messenger.Instance.UnSubscribe<CaptureChunkEventArgs>(GetType());
            Messenger.Instance.UnSubscribe<DeleteFileEventArgs>(GetType());
            _commandExecutor.ReadRecords -= OnRecordsReading;

            base.OnClosed(e);
        }

        // Status

        private async void OnGetInternalStatus(object sender, RoutedEventArgs e)
        {
            WriteStatus("Internal status", await _commandExecutor.OnGetInternalStatus(CancellationToken.None));
        }

        private async void OnGetIoStatus(object sender, RoutedEventArgs e)
        {
            WriteStatus("IO status", await _commandExecutor.OnGetIoStatus(CancellationToken.None));
        }

        private async void OnGetObdStatus(object sender, RoutedEventArgs e)
        {
            WriteStatus("OBD status", await _commandExecutor.OnGetObdStatus(CancellationToken.None));
        }

        private async void OnGetLvcanStatus(object sender, RoutedEventArgs e)
        {
            WriteStatus("LVCAN status", await _commandExecutor.OnGetLvcanStatus(CancellationToken.None));
        }

        // The group is one of the enum's values or its number.
        private async void OnGetExtendedStatusGroup(object sender, RoutedEventArgs e)
        {
            if (!Enum.TryParse(ExtendedGroup.Text, out ExtendedStatusDataGroup group))
            {
                Notify(Result.Fail("The extended status group must be a number from 0 to 255"));
                return;
            }

            WriteStatus("Extended status group " + ExtendedGroup.Text, await _commandExecutor.OnGetExtendedStatusGroup(group, CancellationToken.None));
        }

        private void WriteStatus(string job, Result<List<ResponseValue>> status)
        {
            if (status.IsSuccess)
            {
                _lastStatus = status.Value;
            }

            Write(job, status, ValueLines);
        }

        private void OnExportStatusJson(object sender, RoutedEventArgs e)
        {
            ExportStatus(JsonFilter, FileStore.Instance.JsonSerialize);
        }

        private void OnExportStatusHtml(object sender, RoutedEventArgs e)
        {
            ExportStatus(HtmlFilter, FileStore.Instance.HtmlSerialize);
        }

        // The last status read, as id and value pairs.
        private void ExportStatus(string filter, Func<List<KeyValuePair<string, object>>, string, Result> export)
        {
            if (_lastStatus == null)
            {
                Notify(Result.Fail("No status has been read yet"));
                return;
            }

            var dialog = new SaveFileDialog { Filter = filter };

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            var items = _lastStatus
                .Select(x => new KeyValuePair<string, object>(Convert.ToString(x.Key, CultureInfo.InvariantCulture), Value(x.Value)))
                .ToList();

            Write("Status export", export(items, dialog.FileName), "Saved to " + dialog.FileName);
        }

        private async void OnResetSentData(object sender, RoutedEventArgs e)
        {
            Write("Reset sent data", await _commandExecutor.OnResetSentData(CancellationToken.None));
        }

        private async void OnResetReceivedData(object sender, RoutedEventArgs e)
        {
            Write("Reset received data", await _commandExecutor.OnResetReceivedData(CancellationToken.None));
        }

        private async void OnResetSentSms(object sender, RoutedEventArgs e)
        {
            Write("Reset sent SMS", await _commandExecutor.OnResetSentSms(CancellationToken.None));
        }

        private async void OnResetReceivedSms(object sender, RoutedEventArgs e)
        {
            Write("Reset received SMS", await _commandExecutor.OnResetReceivedSms(CancellationToken.None));
        }

        private async void OnFormatMicroSd(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(this, "Format the device's SD card? Every file on it is removed.", "Format SD card",
                    MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return;
            }

            Write("Format SD card", await _commandExecutor.OnFormatMicroSd(CancellationToken.None));
        }

        private async void OnGetSensorIds(object sender, RoutedEventArgs e)
        {
            var sensorType = (SensorType)SensorTypes.SelectedItem;

            Write(sensorType + " sensor ids", await _commandExecutor.GetSenorsIds(sensorType, CancellationToken.None),
                ids => ids.Length == 0 ? new string[0] : new[] { Convert.ToHexString(ids) });
        }

        private async void OnGetLoginIds(object sender, RoutedEventArgs e)
        {
            Write("Login ids", await _commandExecutor.GetLoginIds(CancellationToken.None),
                ids => ids.Select(x => x.ToString("X16", CultureInfo.InvariantCulture)));
        }

        private void OnToggleOnDout(object sender, RoutedEventArgs e)
        {
            ToggleDout("on", _commandExecutor.ToggleOnDout);
        }

        private void OnToggleOffDout(object sender, RoutedEventArgs e)
        {
            ToggleDout("off", _commandExecutor.ToggleOffDout);
        }

        private async void ToggleDout(string state, Func<int, CancellationToken, Task<Result>> toggle)
        {
            var id = Number(OutputId.Text, "The output id", byte.MaxValue);

            if (id.IsFailure)
            {
                Notify(id);
                return;
            }

            Write($"Output {id.Value} {state}", await toggle(id.Value, CancellationToken.None));
        }

        // Security

        private async void OnGetKeywordStatus(object sender, RoutedEventArgs e)
        {
            Write("Keyword status", await _commandExecutor.GetKeywordStatus(CancellationToken.None), KeywordLines);
        }

        private async void OnEnterKeyword(object sender, RoutedEventArgs e)
        {
            Write("Enter keyword", await _commandExecutor.EnterKeyword(EnterKeywordText.Text, CancellationToken.None), KeywordLines);
        }

        private async void OnSetKeyword(object sender, RoutedEventArgs e)
        {
            Write("Set keyword", await _commandExecutor.SetKeyword(SetKeywordText.Text, SetKeywordRepeat.Text, CancellationToken.None), KeywordLines);
        }

        private async void OnChangeKeyword(object sender, RoutedEventArgs e)
        {
            Write("Change keyword", await _commandExecutor.ChangeKeyword(OldKeyword.Text, NewKeyword.Text, CancellationToken.None), KeywordLines);
        }

        private async void OnRemoveKeyword(object sender, RoutedEventArgs e)
        {
            Write("Remove keyword", await _commandExecutor.RemoveKeyword(CancellationToken.None), KeywordLines);
        }

        // The job opens the device's port itself and closes it when it has the code, so the device is connected again
        // after it; then UnlockDevice can send the code.
        private async void OnGetUnlockCode(object sender, RoutedEventArgs e)
        {
            var code = await _commandExecutor.OnGetUnlockCode(_currentDevice.Port, CancellationToken.None);

            if (code.IsSuccess)
            {
                UnlockCode.Text = code.Value;
            }

            Write("Unlock code", code, x => new[] { x });
            Notify(await _commandExecutor.OnConnectAsyncCommand(CancellationToken.None));
        }

        private async void OnUnlockDevice(object sender, RoutedEventArgs e)
        {
            Write("Unlock", await _commandExecutor.UnlockDevice(UnlockCode.Text, CancellationToken.None), KeywordLines);
        }

        private async void OnSimPinOperation(object sender, RoutedEventArgs e)
        {
            var operation = (SimPinOperationCode)SimOperations.SelectedItem;

            Write("SIM PIN " + operation, await _commandExecutor.OnSimPinOperationAsyncCommand(operation, CurrentPin.Text, NewPin.Text, CancellationToken.None),
                x => new[] { "Result code = " + x.ResultCode, "Retries left = " + x.RetryLeft });
        }

        // Bluetooth

        private async void OnEnableDiscoverable(object sender, RoutedEventArgs e)
        {
            Write("Enable discoverable", await _commandExecutor.EnableDiscoverable(CancellationToken.None));
        }

        private async void OnStartScan(object sender, RoutedEventArgs e)
        {
            Write("Start scan", await _commandExecutor.StartScan(CancellationToken.None), BluetoothLines);
        }

        private async void OnStopScan(object sender, RoutedEventArgs e)
        {
            Write("Stop scan", await _commandExecutor.StopScan(CancellationToken.None), BluetoothLines);
        }

        private async void OnGetScanState(object sender, RoutedEventArgs e)
        {
            Write("Scan state", await _commandExecutor.GetScanState(CancellationToken.None), BluetoothLines);
        }

        private async void OnGetDiscoveredList(object sender, RoutedEventArgs e)
        {
            Write("Discovered devices", await _commandExecutor.GetDiscoveredList(CancellationToken.None), BluetoothLines);
        }

        private async void OnGetPairedList(object sender, RoutedEventArgs e)
        {
            Write("Paired devices", await _commandExecutor.GetPairedList(CancellationToken.None), BluetoothLines);
        }

        private async void OnStartPairing(object sender, RoutedEventArgs e)
        {
            Write("Start pairing " + PairingAddress.Text, await _commandExecutor.StartPairing(PairingAddress.Text, CancellationToken.None), BluetoothLines);
        }

        private async void OnGetPairingStatus(object sender, RoutedEventArgs e)
        {
            Write("Pairing status", await _commandExecutor.GetPairingStatus(CancellationToken.None), BluetoothLines);
        }

        private async void OnEnterPin(object sender, RoutedEventArgs e)
        {
            Write("Enter PIN", await _commandExecutor.EnterPin(PairingPin.Text, CancellationToken.None), BluetoothLines);
        }

        private async void OnClearPairedByAddress(object sender, RoutedEventArgs e)
        {
            Write("Clear paired device " + ClearAddress.Text, await _commandExecutor.ClearPairedByAddress(ClearAddress.Text, CancellationToken.None), BluetoothLines);
        }

        private async void OnClearAllPairedList(object sender, RoutedEventArgs e)
        {
            Write("Clear all paired devices", await _commandExecutor.ClearAllPairedList(CancellationToken.None), BluetoothLines);
        }

        private async void OnDiscoverBleDevices(object sender, RoutedEventArgs e)
        {
            Write("BLE devices", await _commandExecutor.DiscoverBleDevices(CancellationToken.None), ValueLines);
        }

        private async void OnGetBleServices(object sender, RoutedEventArgs e)
        {
            var address = Address(BleAddress.Text);

            if (address.IsFailure)
            {
                Notify(address);
                return;
            }

            Write("BLE services of " + BleAddress.Text, await _commandExecutor.GetBleServices(address.Value, CancellationToken.None), ValueLines);
        }

        // Capture and files

        private async void OnCaptureLog(object sender, RoutedEventArgs e)
        {
            var seconds = Number(LogSeconds.Text, "The capture time", int.MaxValue);

            if (seconds.IsFailure)
            {
                Notify(seconds);
                return;
            }

            var dialog = new SaveFileDialog { Filter = LogFilter };

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            var log = await _commandExecutor.CaptureLog(TimeSpan.FromSeconds(seconds.Value), CancellationToken.None);

            if (log.IsFailure)
            {
                Notify(log);
                return;
            }

            var saved = FileStore.Instance.Save(dialog.FileName, log.Value) ? Result.Ok() : Result.Fail("Failed to save the log to " + dialog.FileName);
            Write("Capture log", saved, $"{log.Value.Length} characters saved to {dialog.FileName}");
        }

        private async void OnCaptureDump(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFolderDialog();

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            Write("Capture dump", await _commandExecutor.CaptureDump(dialog.FolderName, CancellationToken.None), "Saved in " + dialog.FolderName);
        }

        private async void OnStartCaptureAcc(object sender, RoutedEventArgs e)
        {
            var seconds = Number(AccSeconds.Text, "The capture time", byte.MaxValue);

            if (seconds.IsFailure)
            {
                Notify(seconds);
                return;
            }

            Write("Start accelerometer capture", await _commandExecutor.StartCaptureAcc(seconds.Value, CancellationToken.None));
        }

        private async void OnStopCaptureAcc(object sender, RoutedEventArgs e)
        {
            Write("Stop accelerometer capture", await _commandExecutor.StopCaptureAcc(CancellationToken.None));
        }

        private async void OnUploadAccData(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFolderDialog();

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            Write("Upload accelerometer data", await _commandExecutor.UploadAccData(dialog.FolderName, CancellationToken.None),
                x => new[] { $"{x.Count} seconds, {x.Sum(y => y.AccCoordinates.Count)} samples saved in {dialog.FolderName}" });
        }

        private async void OnReadRecords(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog();

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            Write("Read records", await _commandExecutor.OnReadRecordsAsyncCommand(new FileInfo(dialog.FileName), CancellationToken.None, DeleteRecords.IsChecked == true),
                "Saved to " + dialog.FileName);
        }

        private async void OnListCertificates(object sender, RoutedEventArgs e)
        {
            var certificates = await _commandExecutor.ListExistingCertificateFiles(CancellationToken.None);

            if (certificates.IsSuccess)
            {
                _certificates = certificates.Value;
            }

            Write("Certificates", certificates, x => x.Select(y => $"{y.Path} ({y.Type})"));
        }

        private async void OnUploadCertificates(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = CertificateFilter, Multiselect = true };

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            var uploaded = await _commandExecutor.UploadCertificateFilesToDevice(dialog.FileNames, CancellationToken.None);

            if (uploaded.IsFailure)
            {
                Notify(uploaded);
                return;
            }

            Write("Upload certificates", dialog.FileNames);
        }

        private async void OnDownloadCertificates(object sender, RoutedEventArgs e)
        {
            if (_certificates.Count == 0)
            {
                Notify(Result.Fail("No certificates are listed: list the device's certificates first"));
                return;
            }

            var dialog = new OpenFolderDialog();

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            Write("Download certificates", await _commandExecutor.DownloadCertificateFilesFromDevice(_certificates.Select(x => x.Path).ToList(), dialog.FolderName, CancellationToken.None),
                "Saved in " + dialog.FolderName);
        }

        private async void OnRequestFileInfo(object sender, RoutedEventArgs e)
        {
            if (!HasDevicePath())
            {
                return;
            }

            Write("File info of " + DevicePath.Text, await _commandExecutor.RequestFileInfo(DevicePath.Text, CancellationToken.None),
                x => new[] { "Size = " + x.FileSize, "Time stamp = " + x.TimeStamp });
        }

        private async void OnDownloadFile(object sender, RoutedEventArgs e)
        {
            if (!HasDevicePath())
            {
                return;
            }

            var dialog = new SaveFileDialog { FileName = Path.GetFileName(DevicePath.Text) };

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            Write("Download " + DevicePath.Text, await _commandExecutor.DownloadFileFromDevice(dialog.FileName, DevicePath.Text, CancellationToken.None),
                "Saved to " + dialog.FileName);
        }

        private async void OnUploadFile(object sender, RoutedEventArgs e)
        {
            if (!HasDevicePath())
            {
                return;
            }

            var dialog = new OpenFileDialog();

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            Write("Upload " + dialog.FileName, await _commandExecutor.UploadFileToDevice(dialog.FileName, DevicePath.Text, CancellationToken.None),
                "Stored as " + DevicePath.Text);
        }

        private async void OnDeleteFile(object sender, RoutedEventArgs e)
        {
            if (!HasDevicePath())
            {
                return;
            }

            Write("Delete " + DevicePath.Text, await _commandExecutor.DeleteFilesFromDevice(new[] { DevicePath.Text }, CancellationToken.None));
        }

        private bool HasDevicePath()
        {
            if (DevicePath.Text.Length > 0)
            {
                return true;
            }

            Notify(Result.Fail("Type the path of a file in the device"));
            return false;
        }

        // Firmware

        private async void OnUpdateFirmware(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            var configuration = new FirmwareConfiguration(dialog.FileName, _currentDevice.Imei, _currentDevice.FirmwareVersion, _currentDevice.SupportXimMinification);
            var updated = await _commandExecutor.UpdateFirmware(configuration, CancellationToken.None);
            var description = updated.Type.GetAttributeOfTypeDescription() ?? updated.Type.ToString();

            if (updated.Type != FirmwareUpdateResultType.Ok)
            {
                Notify(Result.Fail(updated.Transmission == null ? description : $"{description} ({updated.Transmission})"));
                return;
            }

            Write("Update firmware from " + dialog.FileName, new[] { description });
        }

        // Progress

        private void OnFirmwareUpdating(FirmwareUpdatedEventArgs e)
        {
            Progress.Text = e.State == FirmwareUpdateState.Transmiting
                ? $"Firmware update: {e.Transmited}%"
                : "Firmware update: " + e.State;
        }

        private void OnFileDownloading(DownloadFileEventArgs e)
        {
            Progress.Text = $"Downloading file {e.CurrentFile} of {e.TotalFiles}";
        }

        private void OnCertificateUploading(CertificateUploadingFileEventArgs e)
        {
            Progress.Text = $"Uploading certificate {e.CurrentFile} of {e.TotalFiles}";
        }

        private void OnChunkUploading(CertificateUploadingChunkEventArgs e)
        {
            Progress.Text = $"Uploading packet {e.CurrentChunk} of {e.TotalChunks}";
        }

        private void OnChunkDownloading(CaptureChunkEventArgs e)
        {
            Progress.Text = $"Downloading chunk {e.CurrentChunk} of {e.TotalChunks}";
        }

        private void OnFileDeleting(DeleteFileEventArgs e)
        {
            Progress.Text = "Deleting " + e.CurrentFilePath;
        }

        private void OnRecordsReading(object sender, ReadRecordsEventArgs e)
        {
            Progress.Text = $"Reading records: {e.ReadRecordsState} {e.Value}";
        }

        // Results

        private static IEnumerable<string> ValueLines(List<ResponseValue> values)
        {
            return values.Select(x => $"{x.Key} = {Convert.ToString(Value(x.Value), CultureInfo.InvariantCulture)}");
        }

        private static IEnumerable<string> KeywordLines(KeywordInfo keywordInfo)
        {
            return new[] { "SECSTAT " + string.Join(",", keywordInfo.Values) };
        }

        private static IEnumerable<string> BluetoothLines(BluetoothControlInfo info)
        {
            switch (info)
            {
                case BluetoothControlInfoScanState scanState:
                    return new[] { "Scanning = " + scanState.Scanning };
                case BluetoothControlInfoPairingState pairingState:
                    return new[] { "Pass code = " + pairingState.PassCode };
                case BluetoothControlInfoDevList devList:
                    return devList.List.Select(x => $"{x.Key} = {x.Value}");
                default:
                    return new[] { "Result = " + ((BluetoothControlInfoDefault)info).Value };
            }
        }

        // A status value is its converted value; bytes are shown as hex.
        private static object Value(object value)
        {
            if (value is StatusData statusData)
            {
                return Value(statusData.ConvertedValue);
            }

            return value is byte[] bytes ? Convert.ToHexString(bytes) : value;
        }

        private static Result<int> Number(string text, string name, int max)
        {
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var number) && number <= max
                ? Result.Ok(number)
                : Result.Fail<int>(max == int.MaxValue ? name + " must be a whole number" : $"{name} must be a whole number from 0 to {max}");
        }

        private static Result<byte[]> Address(string text)
        {
            try
            {
                var bytes = Convert.FromHexString(text.Replace(":", string.Empty));

                return bytes.Length > 0 ? Result.Ok(bytes) : Result.Fail<byte[]>("Type the address");
            }
            catch (FormatException)
            {
                return Result.Fail<byte[]>("The address must be hex digits, e.g. C47C8D6A1101");
            }
        }

        private void Write<T>(string job, Result<T> result, Func<T, IEnumerable<string>> lines)
        {
            if (result.IsFailure)
            {
                Notify(result);
                return;
            }

            Write(job, lines(result.Value));
        }

        private void Write(string job, Result result, string line = "Done")
        {
            if (result.IsFailure)
            {
                Notify(result);
                return;
            }

            Write(job, new[] { line });
        }

        // The job's name and time, then its lines indented, at the end of the results list.
        private void Write(string job, IEnumerable<string> lines)
        {
            var written = new List<string> { $"{DateTime.Now:HH:mm:ss} {job}" };
            written.AddRange(lines.Select(x => "    " + x));

            if (written.Count == 1)
            {
                written.Add("    None");
            }

            ListBoxItem last = null;

            foreach (var line in written)
            {
                last = new ListBoxItem { Content = line };
                Results.Items.Add(last);
            }

            Results.ScrollIntoView(last);
        }
    }
}
