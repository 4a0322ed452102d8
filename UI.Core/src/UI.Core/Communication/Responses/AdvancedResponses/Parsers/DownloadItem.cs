using System;
using System.Collections.Generic;
using System.Linq;
using SerialPortWrapper;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    /// <summary>
    /// Represents file which is downloaded from device.
    /// </summary>
    public class DownloadItem
    {
        private readonly byte[] _crcBytes;
        private byte[] _fileBytes;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadItem"/> class.
        /// </summary>
        /// <param name="expectedPacketsCount">Number of expected packages downloaded from device.</param>
        /// <param name="chunckSize">Size of single file chunk.</param>
        /// <param name="fileSize">Downloaded file size.</param>
        /// <param name="crc">File CRC.</param>
        public DownloadItem(uint expectedPacketsCount, ushort chunckSize, uint fileSize, byte[] crc)
        {
            Chunks = new List<DownloadChunk>();
            ExpectedChunkCount = expectedPacketsCount;
            ChunckSize = chunckSize;
            FileSize = fileSize;
            // The CRC bytes are kept as given. Crc reads their first two bytes.
            _crcBytes = crc;
        }

        /// <summary>
        /// Gets total number of packages which should be received.
        /// </summary>
        public uint ExpectedChunkCount { get; private set; }

        /// <summary>
        /// Gets size of single received file chunk.
        /// </summary>
        public ushort ChunckSize { get; private set; }

        /// <summary>
        /// Gets size in bytes of received file.
        /// </summary>
        public uint FileSize { get; private set; }

        /// <summary>
        /// Gets CRC of binary file.
        /// </summary>
        public ushort Crc => EndianBitConverter.ToUInt16(_crcBytes, 0);

        /// <summary>
        /// Gets file chunks.
        /// </summary>
        public List<DownloadChunk> Chunks { get; private set; }

        /// <summary>
        /// Adds new file chunk.
        /// </summary>
        /// <param name="chunk">Chunk with file data.</param>
        public void AddChunck(DownloadChunk chunk)
        {
            // A resent chunk with an id already stored is ignored, and the first copy is kept.
            if (Chunks.Any(x => x.Id == chunk.Id))
            {
                return;
            }

            Chunks.Add(chunk);
            // The file is assembled once, when the stored chunk count reaches the expected count.
            if (HaveAllChunks)
            {
                BuildFile();
            }
        }

        /// <summary>
        /// _fileBytes is set only here. Until then FileBytes returns an empty array when no chunks
        /// are stored, or the unassembled field otherwise.
        /// </summary>
        private void BuildFile()
        {
            // The size is the sum of the chunk lengths, not FileSize. IsValid compares the two.
            int size = Chunks.Sum(x => x.Length);
            _fileBytes = new byte[size];
            int i = 0;
            // Chunks are joined in id order, whatever order they arrived in.
            foreach (DownloadChunk chunk in Chunks.OrderBy(x => x.Id))
            {
                Buffer.BlockCopy(chunk.ChunckBytes, 0, _fileBytes, i, chunk.Length);
                i += chunk.Length;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the CRC control check is equal to downloaded file.
        /// </summary>
        public bool CrcValid => Crc16.ComputeChecksum(_fileBytes) == Crc;

        /// <summary>
        /// Gets downloaded file.
        /// </summary>
        public byte[] FileBytes
        {
            get
            {
                if (Chunks.Count == 0)
                {
                    return new byte[0];
                }

                return _fileBytes;
            }
        }

        /// <summary>
        /// Gets a value indicating whether all expected file chunks are received.
        /// </summary>
        public bool HaveAllChunks => Chunks.Count == ExpectedChunkCount;

        /// <summary>
        /// Gets list of ids of file chunks which are not received.
        /// </summary>
        public List<int> MissingChunks
        {
            get
            {
                List<int> missingChunkIds = new List<int>();
                if (HaveAllChunks)
                {
                    return missingChunkIds;
                }

                // Chunk ids run from 1 to ExpectedChunkCount inclusive.
                for (int i = 1; i < (ExpectedChunkCount + 1); i++)
                {
                    bool isMissing = Chunks.FirstOrDefault(x => x.Id == i) == null;
                    if (isMissing)
                    {
                        missingChunkIds.Add(i);
                    }
                }

                return missingChunkIds;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid - all file packages have been received anf file data is not corrupted.
        /// </summary>
        public bool IsValid => HaveAllChunks && MissingChunks.Count == 0 && FileBytes.Length == FileSize && (FileSize == 0 || CrcValid);
    }
}
