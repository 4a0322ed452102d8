using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using SerialPortWrapper;
using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Models.FileManagement
{
	/// <summary>
	/// Builds the request that tells the device a file is about to be uploaded.
	/// </summary>
	public static class UploadFileUtils
	{
		/// <summary>
		/// Bytes per data packet. The same value is sent to the device as the chunk size and is
		/// used to count the packets.
		/// </summary>
		private const ushort PayloadChunkSize = 512;

		/// <summary>
		/// Upload request for a file to be stored on the device at <paramref name="filePathInDevice"/>.
		/// </summary>
		public static async Task<Result<CommandParametersInfo>> GenerateUploadNotificationParameters(string filePath, string filePathInDevice, CancellationToken cancellationToken)
		{
			// A read failure returns early, before any command is built. Only IO and access errors
			// become failures; other exceptions, including cancellation, propagate.
			var fileBytes = await ReadFile(filePath, cancellationToken).ConfigureAwait(false);
			if (fileBytes.IsFailure)
				return Result.Fail<CommandParametersInfo>(fileBytes.Error);

			var target = new FileManagementParameter(FileManagementRequestParameter.RequestingPath, FileManagementParameterValue<string>.Create(filePathInDevice));
			return Result.Ok(Create(fileBytes.Value, target));
		}

		internal static async Task<Result<byte[]>> ReadFile(string filePath, CancellationToken cancellationToken)
		{
			try
			{
				return Result.Ok(await File.ReadAllBytesAsync(filePath, cancellationToken).ConfigureAwait(false));
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return Result.Fail<byte[]>($"Failed to read file '{filePath}': {e.Message}");
			}
		}

		/// <summary>
		/// Upload request: where the file goes, then its number of packets, chunk size, CRC and size.
		/// </summary>
		internal static CommandParametersInfo Create(byte[] fileBytes, FileManagementParameter target)
		{
			// Ceiling division. 1000 bytes gives (1000 + 511) / 512 = 2 packets, 1024 bytes gives
			// 2, and an empty file gives 0.
			var expectedDataPackets = (uint) ((fileBytes.Length + PayloadChunkSize - 1) / PayloadChunkSize);
			// The parameters go on the wire in this order: target path, packet count, chunk size,
			// CRC, file size.
			var commandParameters = new FileManagement(FileManagementCommand.UploadFile,
				target,
				new FileManagementParameter(FileManagementRequestParameter.NumberOfPackets, FileManagementParameterValue<uint>.Create(expectedDataPackets)),
				new FileManagementParameter(FileManagementRequestParameter.ChunkSize, FileManagementParameterValue<ushort>.Create(PayloadChunkSize)),
				new FileManagementParameter(FileManagementRequestParameter.FileCrc, FileManagementParameterValue<ushort>.Create(Crc16.ComputeChecksum(fileBytes))),
				new FileManagementParameter(FileManagementRequestParameter.FileSize, FileManagementParameterValue<uint>.Create((uint) fileBytes.Length)));

			// The packet count and chunk size are returned with the command so the sender splits
			// the file exactly as announced.
			return new CommandParametersInfo(expectedDataPackets, PayloadChunkSize, commandParameters);
		}
	}
}
