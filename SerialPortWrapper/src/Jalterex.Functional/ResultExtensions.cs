using System;

namespace Jalterex.Functional
{
    public static class ResultExtensions
    {
        public static Result<K> OnSuccess<T, K>(this Result<T> result, Func<T, K> func)
        {
            if (result.IsFailure)
            {
                return Result.Fail<K>(result.Error);
            }

            return Result.Ok(func(result.Value));
        }

        /// <summary>
        /// A failure maps to an empty Maybe, so its error text is lost.
        /// </summary>
        public static Maybe<K> OnSuccess<T, K>(this Result<T> result, Func<T, Maybe<K>> func)
        {
            if (result.IsFailure)
            {
                return default;
            }

            return func(result.Value);
        }

        public static Result<T> Ensure<T>(this Result<T> result, Func<T, bool> predicate, string errorMessage)
        {
            if (result.IsFailure)
            {
                return result;
            }

            // The predicate runs only on a success. When it returns false, the value is discarded
            // and errorMessage becomes the error.
            if (!predicate(result.Value))
            {
                return Result.Fail<T>(errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Always a success, even for a null reference.
        /// </summary>
        public static Result<T> ToResult<T>(this T value) where T : class
        {
            return Result.Ok(value);
        }
    }
}
