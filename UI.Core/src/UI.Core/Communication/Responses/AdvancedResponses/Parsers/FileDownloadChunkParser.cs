using System;
using SerialPortWrapper;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    /// <summary>
    /// Parses file chunk response from device.
    /// </summary>
    public sealed class FileDownloadChunkParser
    {
        private readonly AdvancedResponse _response;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDownloadChunkParser"/> class.
        /// </summary>
        /// <param name="response">File chunk response.</param>
        public FileDownloadChunkParser(AdvancedResponse response)
        {
            _response = response;
        }

        /// <summary>
        /// Parses data from device response.
        /// </summary>
        /// <returns>If there is nothing wrong with the chunk wrapper - file chunk, otherwise null.</returns>
        public Result<DownloadChunk> GetValue()
        {
            // The null check must come first. The first 4 payload bytes hold the chunk id, so
            // shorter payloads are rejected.
            if (_response == null || !_response.IsValid || _response.Payload.Length < 4)
            {
                return Result.Fail<DownloadChunk>("Invalid response");
            }

            ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get<uint>();
            byte[] idBytes = new byte[4];
            Buffer.BlockCopy(_response.Payload, 0, idBytes, 0, 4);
            uint id = (uint)converter.Convert(idBytes);

            // Everything after the id is chunk data. A 4-byte payload gives an empty chunk.
            byte[] chunkBytes = new byte[_response.PayloadLength - 4];
            Buffer.BlockCopy(_response.Payload, 4, chunkBytes, 0, chunkBytes.Length);

            return Result.Ok(new DownloadChunk(id, chunkBytes));
        }
    }
}
