/*
 * Lets the user move a single file between the PC and a fixed path on the connected device, delete
 * it, and show its size and timestamp. Each of the four commands first checks that the shared
 * CurrentDevice is online and advertises the needed protocol feature. It then calls
 * CommandExecutor and reports the outcome through log entries and messenger notifications.
 * Successful uploads and deletions call OnGetFileInfo so that DeviceFileInfo reflects the device's
 * new state. The device path and its extension are fixed at construction and drive both the
 * commands and the file dialog filters.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Microsoft.Win32;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using UI.Core.Communication;
using UI.Core.Communication.Events.Notification;
using UI.Core.Conventions;
using UI.Core.Device;
using UI.Core.EventMessenger;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class FileTransferControl : ControlBase, ILocalizable
    {
        private readonly CommandExecutor _commandExecutor;
        private readonly string _extension;
        /// <summary>
        /// Resolved from the resource locator when the instance is created; every command reads its
        /// connection type and feature flags.
        /// </summary>
        private readonly CurrentDevice _currentDevice = Jalterex.WPF.Base.ResourceLocator.Find<CurrentDevice>("CurrentDevice");
        private readonly string _fileInDevicePath;
        private readonly string _label;
        private bool _deleteAllowed;
        private DeviceFileInfo _deviceFileInfo;
        private Configuration.Generator.Conventions.TransferType _fileTransferType;

        /// <summary>
        /// Private, so instances come from Create. The extension taken from the path, for example
        /// ".cfg" from "/conf/main.cfg", later filters the file dialogs.
        /// </summary>
        private FileTransferControl(string label, string path)
        {
            UploadCommand = new AsyncCommand(OnFileUpload);
            DownloadCommand = new AsyncCommand(OnFileDownload);
            FileInfoCommand = new AsyncCommand(OnGetFileInfo);
            DeleteCommand = new AsyncCommand(OnFileDelete);
            _commandExecutor = Jalterex.WPF.Base.ResourceLocator.Find<CommandExecutor>("CommandExecutor");
            _label = label;
            _fileInDevicePath = path;
            _extension = System.IO.Path.GetExtension(_fileInDevicePath);
        }

        public Configuration.Generator.Conventions.TransferType FileTransferType
        {
            get => _fileTransferType;
            set => SetProperty(ref _fileTransferType, value);
        }

        public bool DeleteAllowed
        {
            get => _deleteAllowed;
            set => SetProperty(ref _deleteAllowed, value);
        }

        public DeviceFileInfo DeviceFileInfo
        {
            get => _deviceFileInfo;
            set => SetProperty(ref _deviceFileInfo, value);
        }

        public override Configuration.Generator.Conventions.ControlType ControlType => Configuration.Generator.Conventions.ControlType.FileTransfer;

        public AsyncCommand UploadCommand { get; }
        public AsyncCommand DownloadCommand { get; }
        public AsyncCommand FileInfoCommand { get; }
        public AsyncCommand DeleteCommand { get; }
        public string PropertyId { get; }

        /// <summary>
        /// Lowercases the label and turns slashes and spaces into underscores, so "Log File/Main"
        /// gives "fileTransfer.log_file_main".
        /// </summary>
        public string LocalizationKey => "fileTransfer." + _label.ToLowerInvariant().Replace("/", "_").Replace(" ", "_");
        public string TooltipLocalizationKey => LocalizationKey + ".tooltip";
        public string UnlocalizedValue => _label;
        public object[] Params { get; }

        private async Task OnFileUpload(CancellationToken cancellationToken)
        {
            // Upload needs a live connection; in offline mode the user gets a failure notification
            // and nothing is sent.
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs
                    .Failure("Connect to device in order to perform file upload."));
                return;
            }

            // The feature flag is checked before any dialog opens, so unsupported firmware never
            // prompts the user for a file.
            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs
                    .Failure("Firmware does not support file upload."));
                return;
            }

            Log.Info("Will be uploading file to device");



            // The filter shows only files with the device file's extension; for ".cfg" it reads
            // "Files (*.cfg)|*.cfg".
            var dialog = new OpenFileDialog
            {
                Filter = "Files (*" + _extension + ")|*" + _extension,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Title = "Select file that will be uploaded to device",
                Multiselect = false
            };

            // ShowDialog returns a nullable bool; a false result means the user cancelled, and the
            // method returns.
            if (dialog.ShowDialog() == false)
            {
                return;
            }

            var result = await _commandExecutor.UploadFileToDevice(dialog.FileName, _fileInDevicePath, cancellationToken);

            // A failure is both logged and shown to the user. On success the file info is
            // requested again with the same token, so the displayed size and timestamp match the
            // uploaded file.
            if (result.IsFailure)
            {
                Log.Error("Failed to upload file. " + result.Error);
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
                return;
            }
            else
            {
                Log.Info("Finished uploading file");
                Messenger.Instance.Send(MessageNotificationEventArgs.Success("File was successfully uploaded to the device"));
                await OnGetFileInfo(cancellationToken);
            }
        }

        private async Task OnFileDownload(CancellationToken cancellationToken)
        {
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs
                    .Failure("Connect to device in order to perform file download."));
                return;
            }

            // Download is gated on the same FileUploadByPathSupported flag as upload and delete.
            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs
                    .Failure("Firmware does not support file download."));
                return;
            }

            Log.Info("Will be downloading file from device");

            var dialog = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = "Files (*" + _extension + ")|*" + _extension
            };

            // Only an explicit true result continues; a cancelled or null dialog result returns
            // without contacting the device.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // Copies the fixed device path into the local file chosen in the dialog. Failures are
            // logged and shown to the user; success only sends a notification.
            var result = await _commandExecutor.DownloadFileFromDevice(dialog.FileName, _fileInDevicePath, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error("Failed to download file. " + result.Error);
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
                return;
            }
            else
            {
                Log.Info("Finished downloading file");
                Messenger.Instance.Send(MessageNotificationEventArgs.Success("File was successfully downloaded"));
            }
        }

        private async Task OnGetFileInfo(CancellationToken cancellationToken)
        {
            // Reset to zeros first, so offline, unsupported or failed requests never leave earlier
            // file details on screen.
            DeviceFileInfo = new DeviceFileInfo(0, 0);

            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                return;
            }

            // Unlike the other commands, missing support and failures here are only logged and are
            // not sent to the user.
            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileInfoRequestSupported))
            {
                Log.Error("Firmware does not support sending file info request by path.");
                return;
            }

            Log.Info("Will be requesting file info of file: " + _fileInDevicePath);

            var result = await _commandExecutor.RequestFileInfo(_fileInDevicePath, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error("Failed to get file info of file: " + _fileInDevicePath + ". Reason: " + result.Error);
                return;
            }
            else
            {
                // On success the received info replaces the zero placeholder, and its timestamp
                // and size are logged.
                DeviceFileInfo = result.Value;
                Log.Info($"Received file info: TimeStamp[{DeviceFileInfo.TimeStamp}], FileSize[{DeviceFileInfo.FileSize}].");
            }
        }

        private async Task OnFileDelete(CancellationToken cancellationToken)
        {
            // Deletion follows the same offline and feature checks as upload; each failing check
            // notifies the user.
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs
                    .Failure("Connect to device in order to delete a file."));
                return;
            }

            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs
                    .Failure("Firmware does not support deleting a file."));
                return;
            }

            Log.Info("Will be requesting to delete a file: " + _fileInDevicePath);

            // The executor takes an array of paths; this control passes only its own file.
            var result = await _commandExecutor.DeleteFilesFromDevice(new[] {_fileInDevicePath}, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error("Failed to delete file: " + _fileInDevicePath + ". Reason: " + result.Error);
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
                return;
            }
            else
            {
                // After deletion the info is requested again, so DeviceFileInfo reflects whatever
                // the device now reports for the path.
                Log.Info("Finished deleting file");
                Messenger.Instance.Send(MessageNotificationEventArgs.Success("File was successfully deleted"));
                await OnGetFileInfo(cancellationToken);
            }
        }

        /// <summary>
        /// Builds the control from the configuration's label and device path, and copies its
        /// transfer type and delete permission.
        /// </summary>
        public static FileTransferControl Create(Configuration.Generator.Shared.XmlModels.UiControl uiControl)
        {
            return new FileTransferControl(uiControl.Label, uiControl.Path)
            {
                FileTransferType = uiControl.TransferType,
                DeleteAllowed = uiControl.AllowDelete
            };
        }

        /// <summary>
        /// Logger named after the declaring class and shared by all instances.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
    }
}
