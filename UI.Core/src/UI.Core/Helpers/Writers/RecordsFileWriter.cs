using System.Collections.Generic;
using System.IO;

namespace UI.Core.Helpers.Writers
{
    /// <summary>
    /// Collects the blocks of a records file (the IMEI header first, then the records read from the device) and saves them.
    /// </summary>
    public sealed class RecordsFileWriter
    {
        private readonly FileInfo _fileInfo;
        /// <summary>
        /// Blocks stay in memory until Save; nothing touches the disk before that.
        /// </summary>
        private readonly List<byte[]> _blocks = new List<byte[]>();

        public RecordsFileWriter(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        /// <summary>
        /// Adds a block to the file.
        /// </summary>
        /// <returns>Number of records written so far (the header block is not a record).</returns>
        public int Write(byte[] data)
        {
            _blocks.Add(data);
            // The first block is the header, so the first call returns 0.
            return _blocks.Count - 1;
        }

        public void Save()
        {
            // Create truncates an existing file, so every Save rewrites all blocks from the start.
            using (var stream = _fileInfo.Create())
            {
                foreach (var block in _blocks)
                {
                    stream.Write(block, 0, block.Length);
                }
            }
        }
    }
}
