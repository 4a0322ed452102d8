using System;
using System.Threading.Tasks;

namespace Jalterex.Functional
{
    /// <summary>
    /// Chains steps where both the incoming result and the continuation are asynchronous. The first
    /// task is awaited before func is called, so func never starts when the first step failed.
    /// </summary>
    public static class AsyncResultExtensionsBothOperands
    {
        public static async Task<Result> OnSuccess(this Task<Result> resultTask, Func<Task<Result>> func)
        {
            Result result = await resultTask.ConfigureAwait(false);
            if (result.IsFailure)
            {
                return result;
            }

            // Because of ConfigureAwait(false), func may be invoked off the caller's
            // synchronization context.
            return await func().ConfigureAwait(false);
        }

        public static async Task<Result<K>> OnSuccess<K>(this Task<Result> resultTask, Func<Task<Result<K>>> func)
        {
            Result result = await resultTask.ConfigureAwait(false);
            if (result.IsFailure)
            {
                // Only the error text carries over, and the failure is retyped to Result<K>.
                return Result.Fail<K>(result.Error);
            }

            return await func().ConfigureAwait(false);
        }

        public static async Task<Result<K>> OnSuccess<T, K>(this Task<Result<T>> resultTask, Func<T, Task<Result<K>>> func)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            return await result.OnSuccess(func).ConfigureAwait(false);
        }

        public static async Task<Result> OnSuccess<T>(this Task<Result<T>> resultTask, Func<T, Task<Result>> func)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            return await result.OnSuccess(func).ConfigureAwait(false);
        }
    }
}
