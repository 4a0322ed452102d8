using System;

namespace Jalterex.Functional
{
    public struct Result<T>
    {
        private readonly bool _isSuccess;
        private readonly T _value;
        private readonly string _error;

        /// <summary>
        /// Internal, so results are built through Result.Ok and Result.Fail.
        /// </summary>
        internal Result(bool isSuccess, T value, string error)
        {
            _isSuccess = isSuccess;
            _value = value;
            _error = error;
        }

        public bool IsSuccess => _isSuccess;

        public bool IsFailure => !_isSuccess;

        public string Error => _error;

        public T Value
        {
            get
            {
                // Reading Value on a failure throws, and so does reading it on default(Result<T>).
                if (!_isSuccess)
                {
                    throw new InvalidOperationException("There is no value for failure.");
                }

                return _value;
            }
        }

        /// <summary>
        /// Drops the value and keeps only success or the error text.
        /// </summary>
        public static implicit operator Result(Result<T> result)
        {
            return result.IsSuccess ? Result.Ok() : Result.Fail(result.Error);
        }
    }
}
