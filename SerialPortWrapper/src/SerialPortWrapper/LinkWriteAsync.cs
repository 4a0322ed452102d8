/*
 * Extension methods that write a whole array or an ArraySegment through the link's
 * offset-and-count WriteAsync, optionally with a timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SerialPortWrapper
{
    public static class LinkWriteAsync
    {
        public static Task<bool> WriteAsync(this ILink link, byte[] array, CancellationToken cancellationToken) => link.WriteAsync(array, 0, array.Length, cancellationToken);

        public static Task<bool> WriteAsync(this ILink link, ArraySegment<byte> arraySegment, CancellationToken cancellationToken) => link.WriteAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, cancellationToken);

        public static Task<bool> WriteAsync(this ILink link, byte[] array,TimeSpan timeout, CancellationToken cancellationToken) => link.WriteAsync(array, 0, array.Length, timeout, cancellationToken);

        /// <summary>
        /// The timeout is truncated to whole milliseconds for ExecuteWithTimeoutAsync: 1.9 ms
        /// becomes 1, and -1 ms becomes Timeout.Infinite, so no timer fires. When the timeout
        /// elapses, the write's token is cancelled, and what the write returns then depends on the
        /// link.
        /// </summary>
        public static Task<bool> WriteAsync(this ILink link, byte[] array, int offset, int count, TimeSpan timeout, CancellationToken cancellationToken) => ExecuteWithTimeoutAsync.ExecuteAsync(token => link.WriteAsync(array, offset, count, token), (int)timeout.TotalMilliseconds, cancellationToken);

        public static Task<bool> WriteAsync(this ILink link, ArraySegment<byte> arraySegment, TimeSpan timeout, CancellationToken cancellationToken) => link.WriteAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, timeout, cancellationToken);
    }
}
