using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Firmware;
using Jalterex.Functional;
using SerialPortWrapper;
using UI.Core.Communication.ConnectionManagers;
using UI.Core.Communication.DeviceExceptionalFeatures;
using UI.Core.Communication.Models.FileManagement;
using UI.Core.Communication.Responses.AdvancedResponses.Parsers;
using UI.Core.Conventions;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Interfaces
{
    /// <summary>
    /// The device jobs CommandExecutor runs over one link.
    /// </summary>
    public interface IConnectionManager : IBluetoothDiscoverable
    {
        Task<Result<DeviceInfo>> GetDeviceInfo(CancellationToken cancellationToken);

        Task<Result<DeviceInfo>> GetDeviceInfoFromPort(string target, CancellationToken cancellationToken);

        Task<Result<UartBootModeStatusType>> GetUartBootModeStatus(CancellationToken cancellationToken);

        Task<LinkGuard> LockAsync(CancellationToken cancellationToken);

        Task<Result> Connect(string target, CancellationToken cancellationToken);

        Task<Result> Disconnect(string target, CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> ReadConfiguration(CancellationToken cancellationToken);

        Task<Result> StoreConfiguration(Dictionary<int, object> propertyEntries, IDeviceFeatures deviceFeatures, CancellationToken cancellationToken);

        Task<Result<SimOperationInfo>> SimPinOperation(string port, SimPinOperationCode operationCode, string currentPin, string newPin, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> SetKeyword(string keyword, string keywordRepeat, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> GetKeywordStatus(string target, bool disableLog, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> ChangeKeyword(string oldKeyword, string newKeyword, CancellationToken cancellationToken);

        Task<Result<string>> GetUnlockCode(string target, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken cancellationToken);

        Task<Result> ResetToDefault(CancellationToken cancellationToken);

        Task<Result> ReadRecords(string imei, FileInfo fileInfo, CancellationToken cancellationToken, bool canDeleteRecords);

        Task<Result<List<ResponseValue>>> GetInternalDeviceStatus(CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> GetExtendedDeviceStatus(ExtendedStatusDataGroup extendedStatusDataGroup, CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> GetIoDeviceStatus(CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> GetObdDeviceStatus(CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> GetLvcanDeviceStatus(CancellationToken cancellationToken);

        Task<Result<byte[]>> GetSenorsIds(SensorType sensorType, CancellationToken cancellationToken);

        Task<Result> FormatMicroSd(CancellationToken cancellationToken);

        Task<Result> ResetSentData(CancellationToken cancellationToken);

        Task<Result> ResetReceivedData(CancellationToken cancellationToken);

        Task<Result> ResetSentSms(CancellationToken cancellationToken);

        Task<Result> ResetReceivedSms(CancellationToken cancellationToken);

        Task<Result<StringBuilder>> CaptureLog(TimeSpan logCaptureTimeout, CancellationToken cancellationToken);

        Task<Result> StartCaptureAcc(int accCaptureTime, CancellationToken cancellationToken);

        Task<Result> StopCaptureAcc(CancellationToken cancellationToken);

        Task<Result<List<AccResult>>> UploadAccData(string imei, string logDir, CancellationToken cancellationToken);

        Task<Result> ToggleOnDout(int id, CancellationToken cancellationToken);

        Task<Result> ToggleOffDout(int id, CancellationToken cancellationToken);

        Task<Result<FileDumpStructure>> GetDumpFilesStructure(CancellationToken cancellationToken);

        Task<Result<List<CertificateInDeviceInfo>>> ListExistingCertificateFiles(CancellationToken cancellationToken);

        Task<Result<FileUploadInfo>> NotifyDeviceWithUploading(string filePath, CancellationToken cancellationToken);

        Task<Result<FileUploadInfo>> NotifyDeviceWithUploadingFile(string filePath, string filePathInDevice, CancellationToken cancellationToken);

        Task<Result<DeviceFileInfo>> RequestFileInfo(string filePath, CancellationToken cancellationToken);

        Task<Result> HandleFileDataSending(byte[] fileBytes, FileUploadInfo uploadInfo, CancellationToken cancellationToken);

        Task<Result<DownloadItem>> DownloadFileFromPath(string filePath, CancellationToken cancellationToken, bool shouldReceiveAdditionalResponses = false);

        Task<Result> SendDownloadCompletedAck(bool isSuccess, CancellationToken cancellationToken);

        Task<Result> DeleteFilesFromDevice(string path, CancellationToken cancellationToken);

        void UpdateProtocolVersion(System.Version protocolVersion);

        void UpdateStatusProtocolFeatures(StatusProtocolFeatures statusProtocolFeatures);

        Task<Result> Reboot(CancellationToken cancellationToken);

        Task<Result<ICollection<ulong>>> GetLogInIds(CancellationToken cancellationToken);
    }
}
