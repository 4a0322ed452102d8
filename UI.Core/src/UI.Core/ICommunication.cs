/*
 * Main device communication contract. It adds connecting and disconnecting, configuration read,
 * store, save-to-file and reset, firmware update, record reading, reboot, login id retrieval and
 * file transfer to everything IDeviceInfo already brings in. Every operation is asynchronous and
 * takes a cancellation token. Outcomes come back as a Result, or as a FirmwareUpdateResult for
 * firmware updates.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper;
using Jalterex.Firmware;
using Jalterex.Functional;
using UI.Core.Communication;

namespace UI.Core
{
    /// <summary>
    /// Inheriting IDeviceInfo means an implementer must also provide every security, status,
    /// Bluetooth, capture and toggle operation.
    /// </summary>
    public interface ICommunication : IDeviceInfo
    {
        Task<Result<DeviceInfo>> OnGetDeviceInfoFromPort(string port, ConnectionType connectionType,
                                            CancellationToken cancellationToken);
        /// <summary>
        /// ignoreInitialization defaults to false, so callers that leave it out pass false.
        /// </summary>
        Task<Result> OnConnectAsyncCommand(CancellationToken cancellationToken, bool ignoreInitialization = false);
        Task<Result> OnDisconnectAsyncCommand(CancellationToken cancellationToken);
        Task<Result<List<ResponseValue>>> OnReadConfigurationAsyncCommand(CancellationToken cancellationToken);
        /// <summary>
        /// Configuration values are handed over as objects keyed by integer id.
        /// </summary>
        Task<Result> OnStoreConfigurationAsyncCommand(Dictionary<int, object> trackItems, CancellationToken cancellationToken);
        /// <summary>
        /// Takes the configuration wrapped in a Result, so the outcome of producing it is passed in
        /// as it is, along with the target file path.
        /// </summary>
        Task<Result> OnStoreConfigurationToFileAsyncCommand(Result<global::Configuration.Generator.Shared.XmlModels.Configuration> configurationResult,
                                                            string filePath,
                                                            CancellationToken cancellationToken);
        Task<Result> OnResetToDefaultAsyncCommand(CancellationToken token);
        Task<FirmwareUpdateResult> UpdateFirmware(FirmwareConfiguration configuration, CancellationToken cancellationToken);
        /// <summary>
        /// The cancellation token comes before canDeleteRecords, which has no default and must
        /// always be given.
        /// </summary>
        Task<Result> OnReadRecordsAsyncCommand(FileInfo fileInfo, CancellationToken cancellationToken, bool canDeleteRecords);
        Task<Result> OnRebootAsyncCommand(CancellationToken cancellationToken);
        Task<Result<ICollection<ulong>>> GetLoginIds(CancellationToken cancellationToken);
        /// <summary>
        /// Both transfer methods take the local path first and the path inside the device second.
        /// </summary>
        Task<Result> DownloadFileFromDevice(string fileToSavePath, string fileInDevicePath, CancellationToken cancellationToken);
        Task<Result> UploadFileToDevice(string fileToUploadPath, string fileInDevicePath, CancellationToken cancellationToken);
        Task<Result<DeviceFileInfo>> RequestFileInfo(string fileInDevicePath, CancellationToken cancellationToken);
    }
}
