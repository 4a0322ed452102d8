using System.Collections.Generic;
using System.Linq;

namespace Configuration.Generator.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// The last chunk is shorter: 10 bytes with chunkSize 4 give 4, 4 and 2.
        /// </summary>
        public static ICollection<byte[]> Split(this byte[] array, int chunkSize)
        {
            return array.Chunk(chunkSize).ToList();
        }
    }
}
