using System;
using SerialPortWrapper;
using Jalterex.Functional;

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
            if (answerType != 2)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] bytes1 = new byte[2];
            Buffer.BlockCopy(_response.Payload, 4, bytes1, 0, 2);
            short parameterId1 = (short)converter16.Convert(bytes1);
            if (parameterId1 != 2)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte returnCode = _response.Payload[7];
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

            if (_response.Payload.Length < 32)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] bytes3 = new byte[2];
            Buffer.BlockCopy(_response.Payload, 8, bytes3, 0, 2);
            short parameterId3 = (short)converter16.Convert(bytes3);
            if (parameterId3 != 4)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] bytes4 = new byte[4];
            Buffer.BlockCopy(_response.Payload, 11, bytes4, 0, 4);
            uint expectedPackagesCount = (uint)converter32.Convert(bytes4);

            byte[] bytes5 = new byte[2];
            Buffer.BlockCopy(_response.Payload, 15, bytes5, 0, 2);
            short parameterId5 = (short)converter16.Convert(bytes5);
            if (parameterId5 != 5)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] chunkSizeBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 18, chunkSizeBytes, 0, 2);
            ushort chunkSize = (ushort)converter16u.Convert(chunkSizeBytes);

            byte[] bytes6 = new byte[2];
            Buffer.BlockCopy(_response.Payload, 20, bytes6, 0, 2);
            short parameterId6 = (short)converter16.Convert(bytes6);
            if (parameterId6 != 6)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] crcBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 23, crcBytes, 0, 2);

            byte[] bytes8 = new byte[2];
            Buffer.BlockCopy(_response.Payload, 25, bytes8, 0, 2);
            short parameterId8 = (short)converter16.Convert(bytes8);
            if (parameterId8 != 7)
            {
                return Result.Fail<DownloadItem>("Invalid response");
            }

            byte[] fileSizeBytes = new byte[4];
            Buffer.BlockCopy(_response.Payload, 28, fileSizeBytes, 0, 4);
            uint fileSize = (uint)converter32.Convert(fileSizeBytes);
            return Result.Ok(new DownloadItem(expectedPackagesCount, chunkSize, fileSize, crcBytes));
        }
    }
}
