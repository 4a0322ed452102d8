/*
 * Parses the acknowledgement to a file download request into a DownloadItem that describes the
 * transfer to follow: the expected chunk count, chunk size, file CRC and file size. The payload is
 * read at fixed offsets, with each parameter a two-byte id, one skipped byte and a value. Every id
 * is compared with the expected one before its value is taken. A known non-zero return code gives
 * a specific message and an unknown one a generic message. Any other mismatch or short payload
 * gives "Invalid response".
 */
using System;
using SerialPortWrapper;
using Jalterex.Functional;
using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    /// <summary>
    /// Parses response from device.
    /// </summary>
    public sealed class FileDownloadAckParser
    {
        private readonly AdvancedResponse _response;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDownloadAckParser"/> class.
        /// </summary>
        /// <param name="response">Response which will be parsed.</param>
        public FileDownloadAckParser(AdvancedResponse response)
        {
            _response = response;
        }

        /// <summary>
        /// Parses data from device response.
        /// </summary>
        /// <returns>If there is nothing wrong with the file download response, otherwise null.</returns>
        public Result<DownloadItem> GetValue()
        {
            // Eight bytes are enough to reach the return code at byte 7. The longer transfer
            // description is length-checked only after a zero return code.
            if (_response == null || !_response.IsValid || _response.Payload.Length < 8)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            ByteToValueConverterFactory.Converter converter16 = ByteToValueConverterFactory.Default.Get<short>();
            ByteToValueConverterFactory.Converter converter16u = ByteToValueConverterFactory.Default.Get<ushort>();
            ByteToValueConverterFactory.Converter converter32 = ByteToValueConverterFactory.Default.Get<uint>();
            byte[] bytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 0, bytes, 0, 2);
            short parameterId = (short)converter16.Convert(bytes);
            if (parameterId != 1)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte answerType = _response.Payload[3];
            if (answerType != (byte)FileManagementCommand.DownloadFile)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] returnCodeIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 4, returnCodeIdBytes, 0, 2);
            short returnCodeParameterId = (short)converter16.Convert(returnCodeIdBytes);
            if (returnCodeParameterId != 2)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte returnCode = _response.Payload[7];
            // Codes 1, 3, 4 and 5 map to their own messages. Code 0 and any unlisted code fall
            // through to the check below, which lets only 0 continue.
            switch (returnCode)
            {
                case 1:
                    return Result.Fail<DownloadItem>($"General error");
                case 3:
                    return Result.Fail<DownloadItem>($"File was not found");
                case 4:
                    return Result.Fail<DownloadItem>($"Wrong download path was specified");
                case 5:
                    return Result.Fail<DownloadItem>($"One or more incorrect parameters were passed");
                case 0:
                default:
                    break;
            }

            if (returnCode != 0)
            {
                return Result.Fail<DownloadItem>($"Unexpected return code was received. Code ID - {returnCode}, command ID - 0x0029");
            }

            // The last field, the four-byte file size, ends at byte 31, so 32 bytes are required.
            if (_response.Payload.Length < 32)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] packetCountIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 8, packetCountIdBytes, 0, 2);
            short packetCountParameterId = (short)converter16.Convert(packetCountIdBytes);
            if (packetCountParameterId != 4)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            // The chunk count occupies bytes 11-14, after its id at 8-9 and one skipped byte.
            byte[] packetCountBytes = new byte[4];
            Buffer.BlockCopy(_response.Payload, 11, packetCountBytes, 0, 4);
            uint expectedPackagesCount = (uint)converter32.Convert(packetCountBytes);

            byte[] chunkSizeIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 15, chunkSizeIdBytes, 0, 2);
            short chunkSizeParameterId = (short)converter16.Convert(chunkSizeIdBytes);
            if (chunkSizeParameterId != 5)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            // The chunk size at bytes 18-19 is read with the ushort converter, not the short one
            // used for ids.
            byte[] chunkSizeBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 18, chunkSizeBytes, 0, 2);
            ushort chunkSize = (ushort)converter16u.Convert(chunkSizeBytes);

            byte[] crcIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 20, crcIdBytes, 0, 2);
            short crcParameterId = (short)converter16.Convert(crcIdBytes);
            if (crcParameterId != 6)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            // The CRC bytes at 23-24 are passed on raw. DownloadItem decodes them with
            // EndianBitConverter and compares them against the Crc16 of the assembled file.
            byte[] crcBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 23, crcBytes, 0, 2);

            byte[] fileSizeIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 25, fileSizeIdBytes, 0, 2);
            short fileSizeParameterId = (short)converter16.Convert(fileSizeIdBytes);
            if (fileSizeParameterId != 7)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] fileSizeBytes = new byte[4];
            Buffer.BlockCopy(_response.Payload, 28, fileSizeBytes, 0, 4);
            uint fileSize = (uint)converter32.Convert(fileSizeBytes);
            // The returned item starts with no chunks. It builds its file once AddChunck has
            // received ExpectedChunkCount distinct chunk ids.
            return Result.Ok(new DownloadItem(expectedPackagesCount, chunkSize, fileSize, crcBytes));
        }
    }
}
