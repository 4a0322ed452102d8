using System;
using System.Threading.Tasks;

namespace Jalterex.Functional
{
    /// <summary>
    /// Starts an async continuation from a result that is already computed. func is invoked only on
    /// success; otherwise the error is passed on, retyped.
    /// </summary>
    public static class AsyncResultExtensionsRightOperand
    {
        public static async Task<Result<K>> OnSuccess<T, K>(this Result<T> result, Func<T, Task<Result<K>>> func)
        {
            if (result.IsFailure)
            {
                return Result.Fail<K>(result.Error);
            }

            return await func(result.Value).ConfigureAwait(false);
        }

        public static async Task<Result> OnSuccess<T>(this Result<T> result, Func<T, Task<Result>> func)
        {
            if (result.IsFailure)
            {
                return Result.Fail(result.Error);
            }

            return await func(result.Value).ConfigureAwait(false);
        }
    }
}
