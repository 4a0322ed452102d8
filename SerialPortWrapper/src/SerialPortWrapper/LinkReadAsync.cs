/*
 * Extension methods that read into a whole array or an ArraySegment by passing its array, offset
 * and count on to ILink.ReadAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SerialPortWrapper
{
    public static class LinkReadAsync
    {
        public static Task<int> ReadAsync(this ILink link, byte[] array, CancellationToken cancellationToken) => link.ReadAsync(array, 0, array.Length, cancellationToken);

        public static Task<int> ReadAsync(this ILink link, ArraySegment<byte> arraySegment, CancellationToken cancellationToken) => link.ReadAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, cancellationToken);
    }
}
