/*
 * Waits until a given byte pattern appears in the data read from a link, returning true on a match
 * and false on timeout or cancellation. WaitForAsyncImpl sets up the same race as the read-until
 * helpers: a one-shot timer, the caller's token and a background reading loop each try to complete
 * one TaskCompletionSource. Unlike ReadUntilAsync, it does not return the bytes it reads; they go
 * into a local buffer that is discarded. A read error becomes the exception of the returned task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SerialPortWrapper
{
    public static class LinkWaitForAsync
    {
        /// <summary>
        /// -1 ms expressed in ticks; because it is not greater than zero, it creates no timer, so
        /// the wait has no time limit.
        /// </summary>
        private const long InfiniteTicks = -TimeSpan.TicksPerMillisecond;

        public static Task<bool> WaitForAsync(this ILink link, byte[] array, CancellationToken cancellationToken) => WaitForAsyncImpl(link, array, 0, array.Length, new TimeSpan(InfiniteTicks), cancellationToken);

        public static Task<bool> WaitForAsync(this ILink link, byte[] array, int offset, int count, CancellationToken cancellationToken) => WaitForAsyncImpl(link, array, offset, count, new TimeSpan(InfiniteTicks), cancellationToken);

        public static Task<bool> WaitForAsync(this ILink link, ArraySegment<byte> arraySegment, CancellationToken cancellationToken) => WaitForAsyncImpl(link, arraySegment.Array, arraySegment.Offset, arraySegment.Count, new TimeSpan(InfiniteTicks), cancellationToken);

        public static Task<bool> WaitForAsync(this ILink link, byte[] array, TimeSpan timeout, CancellationToken cancellationToken) => WaitForAsyncImpl(link, array, 0, array.Length, timeout, cancellationToken);

        public static Task<bool> WaitForAsync(this ILink link, byte[] array, int offset, int count, TimeSpan timeout, CancellationToken cancellationToken) => WaitForAsyncImpl(link, array, offset, count, timeout, cancellationToken);

        public static Task<bool> WaitForAsync(this ILink link, ArraySegment<byte> arraySegment, TimeSpan timeout, CancellationToken cancellationToken) => WaitForAsyncImpl(link, arraySegment.Array, arraySegment.Offset, arraySegment.Count, timeout, cancellationToken);

        private static async Task<bool> WaitForAsyncImpl(ILink link, byte[] array, int offset, int count, TimeSpan timeout, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            var reading = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            Timer timer = null;
            CancellationTokenRegistration registration = default(CancellationTokenRegistration);
            try
            {
                if (timeout > TimeSpan.Zero)
                {
                    timer = new Timer(
                        x => ((TaskCompletionSource<bool>)x).TrySetResult(false),
                        tcs, timeout,
                        new TimeSpan(InfiniteTicks));
                }
                if (cancellationToken.CanBeCanceled)
                {
                    // Cancellation by the caller reports false rather than a cancelled task.
                    registration = cancellationToken.Register(x => ((TaskCompletionSource<bool>)x).TrySetResult(false), tcs);
                }
                ReceiveDataAsync(tcs, link, array, offset, count, reading.Token);
                return await tcs.Task.ConfigureAwait(false);
            }
            finally
            {
                registration.Dispose();
                timer?.Dispose();
                // A wait that timed out stops reading, so that what comes later is left for the next read.
                reading.Cancel();
                reading.Dispose();
            }
        }

        /// <summary>
        /// Searches the whole buffer again after each read, so a pattern split across two reads is
        /// still found: waiting for OK with reads of O and then K matches once read reaches 2.
        /// </summary>
        private static async void ReceiveDataAsync(TaskCompletionSource<bool> completion, ILink link, byte[] array, int offset, int count, CancellationToken cancellationToken)
        {
            try
            {
                var buffer = new byte[1024];
                int read = 0;
                int remaining = buffer.Length;
                while (!cancellationToken.IsCancellationRequested)
                {
                    var result = await link.ReadAsync(buffer, read, remaining, cancellationToken).ConfigureAwait(false);
                    read += result;
                    remaining -= result;
                    // With fewer than count bytes read no match is possible, so the search is
                    // skipped.
                    if (read >= count && Helpers.IndexOf(buffer, 0, read, array, offset, count) >= 0)
                    {
                        completion.TrySetResult(true);
                        break;
                    }
                    if (remaining == 0)
                    {
                        Array.Resize(ref buffer, buffer.Length << 1);
                        remaining = buffer.Length - read;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                completion.TrySetResult(false);

            }
            catch (Exception ex)
            {
                // Other exceptions, including argument checks in Helpers.IndexOf, fault the
                // returned task.
                completion.TrySetException(ex);
            }
            finally
            {
                // Does nothing if the task is already completed; otherwise a loop stopped by
                // cancellation reports false.
                completion.TrySetResult(false);
            }
        }
    }
}
