namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    /// <summary>
    /// Represents downloaded file chunk.
    /// </summary>
    public class DownloadChunk
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadChunk"/> class.
        /// </summary>
        /// <param name="id">Id of chunk.</param>
        /// <param name="chunckBytes">Bytes in chunk.</param>
        public DownloadChunk(uint id, byte[] chunckBytes)
        {
            Id = id;
            ChunckBytes = chunckBytes;
        }

        /// <summary>
        /// Gets or sets id of file chunk.
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Gets or sets binary data of file chunk.
        /// </summary>
        public byte[] ChunckBytes { get; set; }

        /// <summary>
        /// Gets size in bytes of file chunk.
        /// </summary>
        public int Length => ChunckBytes?.Length ?? 0;
    }
}
