using System.Threading;
using System.Threading.Tasks;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Lets one caller at a time in, waiting asynchronously.
    /// </summary>
    public sealed class AsyncSemaphore
    {
        /// <summary>
        /// Initial and maximum count are both 1, so a Release without a matching wait throws
        /// SemaphoreFullException.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        public Task WaitAsync()
        {
            return _semaphore.WaitAsync();
        }

        public Task WaitAsync(CancellationToken cancellationToken)
        {
            return _semaphore.WaitAsync(cancellationToken);
        }

        /// <summary>
        /// Takes the slot only if it is free now; never waits.
        /// </summary>
        public bool TryWait()
        {
            return _semaphore.Wait(0);
        }

        public void Release()
        {
            _semaphore.Release();
        }
    }
}
