/*
 * Device security and certificate operations. It covers querying, entering, setting, changing and
 * removing the device keyword, and getting an unlock code and unlocking. It also covers SIM PIN
 * operations, plus listing, uploading, downloading and deleting certificate and other files on the
 * device. Every call is asynchronous and cancellable, and keyword calls return a KeywordInfo
 * inside a Result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UI.Core.Communication;
using UI.Core.Communication.Models.FileManagement;
using Jalterex.Functional;
using UI.Core.Conventions;

namespace UI.Core
{
    public interface ISecurity
    {
        Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken);

        /// <summary>
        /// An overload that names the port and can turn logging off, unlike the token-only version
        /// above.
        /// </summary>
        Task<Result<KeywordInfo>> GetKeywordStatus(string port, bool disableLog, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken);

        Task<Result<string>> OnGetUnlockCode(string port, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken token);

        /// <summary>
        /// The old keyword comes first and the new keyword second.
        /// </summary>
        Task<Result<KeywordInfo>> ChangeKeyword(string changeOldKeyword, string changeNewKeyword, CancellationToken cancellationToken);

        Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken);

        /// <summary>
        /// Takes the keyword and its repetition as separate arguments.
        /// </summary>
        Task<Result<KeywordInfo>> SetKeyword(string setKeywordText, string setKeywordTextRepeat, CancellationToken cancellationToken);

        /// <summary>
        /// One method covers all SIM PIN operations: operationCode chooses which, and the current
        /// and new PINs are passed alongside.
        /// </summary>
        Task<Result<SimOperationInfo>> OnSimPinOperationAsyncCommand(SimPinOperationCode operationCode, string currentPin, string newPin, CancellationToken cancellationToken);

        Task<Result<List<CertificateInDeviceInfo>>> ListExistingCertificateFiles(CancellationToken cancellationToken);

        Task<Result> UploadCertificateFilesToDevice(string[] paths, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the device file paths as a list and a single local save path for all of them.
        /// </summary>
        Task<Result> DownloadCertificateFilesFromDevice(List<string> certificateFilesPaths, string fileSavePath,
            CancellationToken cancellationToken);

        Task<Result> DeleteFilesFromDevice(IEnumerable<string> paths, CancellationToken cancellationToken);
    }
}
