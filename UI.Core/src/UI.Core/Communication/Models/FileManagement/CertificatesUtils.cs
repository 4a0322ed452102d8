using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Models.FileManagement
{
	/// <summary>
	/// Builds the file management requests for the device's certificate files.
	/// </summary>
	public static class CertificatesUtils
	{
		private static readonly List<CertificateFileType> CertificateFileTypes = new List<CertificateFileType>
		{
			new CertificateFileType("-----BEGIN CERTIFICATE-----", "-----END CERTIFICATE-----", ".pem", FileManagementRequestParameterUploadValue.RootCertificate),
			new CertificateFileType("-----BEGIN CERTIFICATE-----", "-----END CERTIFICATE-----", ".crt", FileManagementRequestParameterUploadValue.DeviceCertificate),
			new CertificateFileType("-----BEGIN RSA PRIVATE KEY-----", "-----END RSA PRIVATE KEY-----", ".key", FileManagementRequestParameterUploadValue.DevicePrivateKey),
			new CertificateFileType("-----BEGIN PRIVATE KEY-----", "-----END PRIVATE KEY-----", ".key", FileManagementRequestParameterUploadValue.DevicePrivateKey),
		};

		/// <summary>
		/// Download request for the certificate file of the given type.
		/// </summary>
		public static Task<FileManagement> GenerateDownloadRequestParameters(FileManagementRequestParameterDownloadValue type)
		{
			return Task.FromResult(new FileManagement(FileManagementCommand.DownloadFile,
				new FileManagementParameter(FileManagementRequestParameter.Download, FileManagementParameterValue<byte>.Create((byte) type))));
		}

		/// <summary>
		/// Upload request for a certificate file; its type is told by its header, footer and extension.
		/// </summary>
		public static async Task<Result<CommandParametersInfo>> GenerateUploadNotificationParameters(string filePath, CancellationToken cancellationToken)
		{
			var fileBytes = await UploadFileUtils.ReadFile(filePath, cancellationToken).ConfigureAwait(false);
			if (fileBytes.IsFailure)
				return Result.Fail<CommandParametersInfo>(fileBytes.Error);

			var text = Encoding.ASCII.GetString(fileBytes.Value);
			var certificateFileType = CertificateFileTypes.FirstOrDefault(x => text.Contains(x.Header)
				&& text.Contains(x.Footer)
				&& filePath.EndsWith(x.Extension, StringComparison.OrdinalIgnoreCase));

			if (certificateFileType == null)
				return Result.Fail<CommandParametersInfo>($"File '{filePath}' is not a certificate or key file");

			var target = new FileManagementParameter(FileManagementRequestParameter.Upload, FileManagementParameterValue<byte>.Create((byte) certificateFileType.Type));
			return Result.Ok(UploadFileUtils.Create(fileBytes.Value, target));
		}
	}
}
