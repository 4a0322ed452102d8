/*
 * Runs an asynchronous operation with a cancellation token that fires either after a timeout in
 * milliseconds or when the caller's token is cancelled. Each overload builds its own
 * CancellationTokenSource, arms a one-shot Timer that cancels it, and links the caller's token to
 * it through a registration. It then awaits the operation with the source's token and tears all
 * three down in a finally block. The four overloads differ only in whether the operation returns a
 * value and whether it takes a state argument, which is passed through unchanged. A timeout only
 * cancels the token; the caller sees the operation's own result or exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SerialPortWrapper
{
    public static class ExecuteWithTimeoutAsync
    {
        // The timer may fire while the operation's clean-up is disposing the source; it is then too late to cancel.
        private static void Cancel(object cancellationTokenSource)
        {
            try
            {
                ((CancellationTokenSource)cancellationTokenSource).Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// timeout is the Timer due time in milliseconds: Timeout.Infinite (-1) never fires, and 0
        /// cancels the token almost at once.
        /// </summary>
        public static async Task ExecuteAsync(Func<CancellationToken, Task> function, int timeout, CancellationToken cancellationToken)
        {
            // These defaults let the finally block run even if setup fails partway: disposing a
            // default registration does nothing, and the null checks skip whatever was never
            // created.
            CancellationTokenRegistration registration = default(CancellationTokenRegistration);

            CancellationTokenSource cancellationTokenSource = null;
            Timer timer = null;
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                // Timeout.Infinite as the period makes the timer fire at most once.
                timer = new Timer(
                    Cancel,
                    cancellationTokenSource,
                    timeout,
                    Timeout.Infinite);

                // A token that can never be cancelled needs no registration. If the caller's token
                // is already cancelled, Register runs the callback at once, so the operation
                // starts with a cancelled token.
                if (cancellationToken.CanBeCanceled)
                {
                    registration = cancellationToken.Register(x => ((CancellationTokenSource)x).Cancel(), cancellationTokenSource);
                }

                // ConfigureAwait(false) lets the method resume without returning to the caller's
                // synchronization context.
                await function(cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                // The registration and the timer are disposed before the source, so that neither
                // can start a new cancellation after the source is gone.
                registration.Dispose();
                timer?.Dispose();
                cancellationTokenSource?.Dispose();
            }
        }

        /// <summary>
        /// Passing state lets callers avoid capturing it in a closure; apart from that, this
        /// overload follows the first one step for step.
        /// </summary>
        public static async Task ExecuteAsync<TState>(Func<TState, CancellationToken, Task> function, TState state, int timeout, CancellationToken cancellationToken)
        {
            CancellationTokenRegistration registration = default(CancellationTokenRegistration);

            CancellationTokenSource cancellationTokenSource = null;
            Timer timer = null;
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                timer = new Timer(
                    Cancel,
                    cancellationTokenSource,
                    timeout,
                    Timeout.Infinite);

                if (cancellationToken.CanBeCanceled)
                {
                    registration = cancellationToken.Register(x => ((CancellationTokenSource)x).Cancel(), cancellationTokenSource);
                }

                await function(state, cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                registration.Dispose();
                timer?.Dispose();
                cancellationTokenSource?.Dispose();
            }
        }

        /// <summary>
        /// The operation's result is returned as it is, and the finally block runs whether the
        /// await completes or throws.
        /// </summary>
        public static async Task<T> ExecuteAsync<T>(Func<CancellationToken, Task<T>> function, int timeout, CancellationToken cancellationToken)
        {
            CancellationTokenRegistration registration = default(CancellationTokenRegistration);

            CancellationTokenSource cancellationTokenSource = null;
            Timer timer = null;
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                timer = new Timer(
                    Cancel,
                    cancellationTokenSource,
                    timeout,
                    Timeout.Infinite);

                if (cancellationToken.CanBeCanceled)
                {
                    registration = cancellationToken.Register(x => ((CancellationTokenSource)x).Cancel(), cancellationTokenSource);
                }
                return await function(cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                registration.Dispose();
                timer?.Dispose();
                cancellationTokenSource?.Dispose();
            }
        }

        public static async Task<T> ExecuteAsync<T, TState>(Func<TState, CancellationToken, Task<T>> function, TState state, int timeout, CancellationToken cancellationToken)
        {
            CancellationTokenRegistration registration = default(CancellationTokenRegistration);

            CancellationTokenSource cancellationTokenSource = null;
            Timer timer = null;
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                timer = new Timer(
                    Cancel,
                    cancellationTokenSource,
                    timeout,
                    Timeout.Infinite);

                if (cancellationToken.CanBeCanceled)
                {
                    registration = cancellationToken.Register(x => ((CancellationTokenSource)x).Cancel(), cancellationTokenSource);
                }
                return await function(state, cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                registration.Dispose();
                timer?.Dispose();
                cancellationTokenSource?.Dispose();
            }
        }
    }
}
