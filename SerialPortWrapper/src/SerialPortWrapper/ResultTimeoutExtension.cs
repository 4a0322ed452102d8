using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using log4net;

namespace SerialPortWrapper
{
    public static class ResultTimeoutExtension
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static async Task<Maybe<T>> ExecuteWithTimeout<T>(Func<CancellationToken, Task<Maybe<T>>> function, int timeout, string timeoutMessage, CancellationToken cancellationToken)
        {
            try
            {
                Maybe<T> result = await ExecuteWithTimeoutAsync.ExecuteAsync(function, timeout, cancellationToken).ConfigureAwait(false);
                if (result.HasNoValue)
                {
                    Log.Warn(timeoutMessage);
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                Log.Warn(timeoutMessage);
                return default;
            }
        }
    }
}
