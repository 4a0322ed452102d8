/*
 * Reads from a link until the bytes received so far satisfy a condition, then returns them all as
 * one array; a timeout, the caller's cancellation or a read error gives null instead. The public
 * overloads turn a delimiter byte, a byte sequence or a custom predicate into a test over the
 * whole buffer and pass it to ReadUntilAsyncImpl. That method races three sources of completion on
 * one TaskCompletionSource: a one-shot timer, the caller's token and the background reading loop
 * in ReceiveDataAsync. Whichever calls TrySetResult first decides the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SerialPortWrapper
{
    public static class LinkReadUntilAsync
    {
        /// <summary>
        /// A timeout of -1 ms is not greater than zero, so no timer is created, and only
        /// cancellation or a match ends the wait.
        /// </summary>
        public static Task<byte[]> ReadUntilAsync(this ILink link, byte expected, CancellationToken cancellationToken) => ReadUntilAsyncImpl(link, x => Helpers.IndexOf(x.buffer, x.offset, x.count, expected) >= 0, new TimeSpan(-TimeSpan.TicksPerMillisecond), cancellationToken);

        public static Task<byte[]> ReadUntilAsync(this ILink link, byte[] expected, CancellationToken cancellationToken) => ReadUntilAsyncImpl(link, x => Helpers.IndexOf(x.buffer, x.offset, x.count, expected) >= 0, new TimeSpan(-TimeSpan.TicksPerMillisecond), cancellationToken);

        public static Task<byte[]> ReadUntilAsync(this ILink link, byte expected, TimeSpan timeout, CancellationToken cancellationToken) => ReadUntilAsyncImpl(link, x => Helpers.IndexOf(x.buffer, x.offset, x.count, expected) >= 0, timeout, cancellationToken);

        public static Task<byte[]> ReadUntilAsync(this ILink link, byte[] expected, TimeSpan timeout, CancellationToken cancellationToken) => ReadUntilAsyncImpl(link, x => Helpers.IndexOf(x.buffer, x.offset, x.count, expected) >= 0, timeout, cancellationToken);

        /// <summary>
        /// The predicate gets (buffer, 0, bytes read), which covers all data read since the call,
        /// not just the newest chunk.
        /// </summary>
        public static Task<byte[]> ReadUntilAsync(this ILink link, Func<(byte[] buffer, int offset, int count), bool> predicate, CancellationToken cancellationToken) => ReadUntilAsyncImpl(link, predicate, new TimeSpan(-TimeSpan.TicksPerMillisecond), cancellationToken);

        public static Task<byte[]> ReadUntilAsync(this ILink link, Func<(byte[] buffer, int offset, int count), bool> predicate, TimeSpan timeout, CancellationToken cancellationToken) => ReadUntilAsyncImpl(link, predicate, timeout, cancellationToken);

        private static async Task<byte[]> ReadUntilAsyncImpl(ILink link, Func<(byte[] buffer, int offset, int count), bool> predicate, TimeSpan timeout, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<byte[]>();
            var reading = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            Timer timer = null;
            CancellationTokenRegistration registration = default(CancellationTokenRegistration);
            try
            {
                // Zero or negative timeouts create no timer, and a period of -1 ms makes the timer
                // fire only once.
                if (timeout > TimeSpan.Zero)
                {
                    timer = new Timer(
                        x => ((TaskCompletionSource<byte[]>)x).TrySetResult(null),
                        tcs, timeout,
                        new TimeSpan(-TimeSpan.TicksPerMillisecond));
                }
                if (cancellationToken.CanBeCanceled)
                {
                    // Cancellation completes the task with null rather than as cancelled.
                    registration = cancellationToken.Register(x => ((TaskCompletionSource<byte[]>)x).TrySetResult(null), tcs);
                }
                // This call is not awaited: the loop runs on its own and reports only through tcs.
                ReceiveDataAsync(tcs, link, predicate, reading.Token);
                return await tcs.Task.ConfigureAwait(false);
            }
            finally
            {
                registration.Dispose();
                timer?.Dispose();
                // A read that timed out stops reading, so that what comes later is left for the next read.
                reading.Cancel();
                reading.Dispose();
            }
        }

        /// <summary>
        /// Reads into a buffer that starts at 1024 bytes and doubles whenever it is full, keeping
        /// earlier data in place, and tests the predicate after every read. The returned array is
        /// trimmed to the bytes read, which can include bytes after the delimiter: if the link
        /// delivers OK\r\nX in one read while the caller waits for '\n', all five bytes are
        /// returned.
        /// </summary>
        private static async void ReceiveDataAsync(TaskCompletionSource<byte[]> completion, ILink link, Func<(byte[] buffer, int offset, int count), bool> predicate, CancellationToken cancellationToken)
        {
            try
            {
                var array = new byte[1024];
                int read = 0;
                int remaining = array.Length;
                while (!cancellationToken.IsCancellationRequested)
                {
                    var result = await link.ReadAsync(array, read, remaining, cancellationToken).ConfigureAwait(false);
                    read += result;
                    remaining -= result;
                    if (read >= 0 && predicate((array, 0, read)))
                    {
                        if (array.Length != read)
                        {
                            Array.Resize(ref array, read);
                        }
                        completion.TrySetResult(array);
                        break;
                    }
                    // A full 1024-byte buffer grows to 2048 bytes, which leaves 1024 bytes free
                    // after the existing data.
                    if (remaining == 0)
                    {
                        Array.Resize(ref array, array.Length << 1);
                        remaining = array.Length - read;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                completion.TrySetResult(null);

            }
            catch (Exception)
            {
                // Read errors are reported as null, the same as a timeout.
                completion.TrySetResult(null);
            }
            finally
            {
                // Covers a loop that ends because the token was cancelled without an exception
                // being thrown; if a result is already set, this does nothing.
                completion.TrySetResult(null);
            }
        }
    }
}
