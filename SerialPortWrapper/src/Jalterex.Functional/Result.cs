using log4net;

namespace Jalterex.Functional
{
    /// <summary>
    /// default(Result) is a failure with a null Error, because the success flag starts false. Only
    /// Ok() yields success.
    /// </summary>
    public struct Result
    {
        private readonly bool _isSuccess;
        private readonly string _error;

        private Result(bool isSuccess, string error)
        {
            _isSuccess = isSuccess;
            _error = error;
        }

        public bool IsSuccess => _isSuccess;

        public bool IsFailure => !_isSuccess;

        public string Error => _error;

        public static Result Ok()
        {
            return new Result(true, null);
        }

        public static Result Fail(string error)
        {
            return new Result(false, error);
        }

        /// <summary>
        /// Unlike MaybeExtensions.ToResult, the log is required here: it is dereferenced before the
        /// failure is built.
        /// </summary>
        public static Result Fail(string error, ILog log)
        {
            log.Error(error);
            return Fail(error);
        }

        public static Result<T> Ok<T>(T value)
        {
            return new Result<T>(true, value, null);
        }

        public static Result<T> Fail<T>(string error)
        {
            return new Result<T>(false, default, error);
        }

        public static Result<T> Fail<T>(string error, ILog log)
        {
            log.Error(error);
            return Fail<T>(error);
        }
    }
}
