using System;
using System.Threading.Tasks;

namespace Jalterex.Functional
{
    /// <summary>
    /// Continuations for an awaited result, combined with synchronous delegates. Each delegate runs
    /// only after the task completes, on whatever thread resumed it.
    /// </summary>
    public static class AsyncResultExtensionsLeftOperand
    {
        public static async Task<Result<K>> OnSuccess<T, K>(this Task<Result<T>> resultTask, Func<T, K> func)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            // Hands off to the synchronous overload, which wraps func's return value in a success.
            return result.OnSuccess(func);
        }

        public static async Task<Result<K>> OnSuccess<T, K>(this Task<Result<T>> resultTask, Func<T, Result<K>> func)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            if (result.IsFailure)
            {
                return Result.Fail<K>(result.Error);
            }

            return func(result.Value);
        }

        public static async Task<Result> OnSuccess<T>(this Task<Result<T>> resultTask, Func<T, Result> func)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            if (result.IsFailure)
            {
                return Result.Fail(result.Error);
            }

            return func(result.Value);
        }

        public static async Task<Maybe<K>> OnSuccess<T, K>(this Task<Result<T>> resultTask, Func<T, Maybe<K>> func)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            // A failure becomes a Maybe with no value, and its error text is dropped.
            return result.OnSuccess(func);
        }

        /// <summary>
        /// Side-effect step: the same result is passed through whether or not the action ran. An
        /// exception from the action faults the returned task.
        /// </summary>
        public static async Task<Result<T>> OnSuccess<T>(this Task<Result<T>> resultTask, Action<T> action)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            if (result.IsSuccess)
            {
                action(result.Value);
            }

            return result;
        }

        public static async Task<Result> OnSuccess(this Task<Result> resultTask, Action action)
        {
            Result result = await resultTask.ConfigureAwait(false);
            if (result.IsSuccess)
            {
                action();
            }

            return result;
        }

        public static async Task<Result<T>> Ensure<T>(this Task<Result<T>> resultTask, Func<T, bool> predicate, string errorMessage)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            return result.Ensure(predicate, errorMessage);
        }

        /// <summary>
        /// The action is not given the error; read it from the returned result if needed.
        /// </summary>
        public static async Task<Result<T>> OnFailure<T>(this Task<Result<T>> resultTask, Action action)
        {
            Result<T> result = await resultTask.ConfigureAwait(false);
            if (result.IsFailure)
            {
                action();
            }

            return result;
        }

        public static async Task<Result> OnFailure(this Task<Result> resultTask, Action action)
        {
            Result result = await resultTask.ConfigureAwait(false);
            if (result.IsFailure)
            {
                action();
            }

            return result;
        }

        /// <summary>
        /// Runs for success and failure alike, then passes the result through unchanged.
        /// </summary>
        public static async Task<Result> OnBoth(this Task<Result> resultTask, Action<Result> action)
        {
            Result result = await resultTask.ConfigureAwait(false);
            action(result);
            return result;
        }
    }
}
