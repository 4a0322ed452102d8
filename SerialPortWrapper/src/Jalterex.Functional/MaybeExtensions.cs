using System.Threading.Tasks;
using log4net;

namespace Jalterex.Functional
{
    public static class MaybeExtensions
    {
        /// <summary>
        /// An empty Maybe becomes a failure that carries errorMessage. The message is logged only
        /// when a log is passed.
        /// </summary>
        public static Result<T> ToResult<T>(this Maybe<T> maybe, string errorMessage, ILog log = null)
        {
            if (maybe.HasNoValue)
            {
                log?.Error(errorMessage);
                return Result.Fail<T>(errorMessage);
            }

            return Result.Ok(maybe.Value);
        }

        public static async Task<Result<T>> ToResult<T>(this Task<Maybe<T>> maybeTask, string errorMessage, ILog log = null)
        {
            Maybe<T> maybe = await maybeTask.ConfigureAwait(false);
            return maybe.ToResult(errorMessage, log);
        }
    }
}
