using System;

namespace CyvoFen.Toolbox
{
    /// <summary>
    /// Either a value or an error.
    /// </summary>
    public struct Result<TValue, TError>
    {
        private readonly TValue _value;
        private readonly TError _error;
        private readonly bool _isSuccess;

        private Result(TValue value, TError error, bool isSuccess)
        {
            _value = value;
            _error = error;
            _isSuccess = isSuccess;
        }

        public static Result<TValue, TError> Success(TValue value)
        {
            return new Result<TValue, TError>(value, default(TError), true);
        }

        public static Result<TValue, TError> Failure(TError error)
        {
            return new Result<TValue, TError>(default(TValue), error, false);
        }

        public static implicit operator Result<TValue, TError>(TValue value)
        {
            return Success(value);
        }

        public static implicit operator Result<TValue, TError>(TError error)
        {
            return Failure(error);
        }

        /// <summary>
        /// Runs bind on the value and projects both values; the first error found is kept.
        /// </summary>
        public Result<TResult, TError> SelectMany<TOther, TResult>(Func<TValue, Result<TOther, TError>> bind, Func<TValue, TOther, TResult> project)
        {
            if (!_isSuccess)
            {
                return Result<TResult, TError>.Failure(_error);
            }

            var value = _value;
            var other = bind(value);
            return other._isSuccess
                ? Result<TResult, TError>.Success(project(value, other._value))
                : Result<TResult, TError>.Failure(other._error);
        }

        /// <summary>
        /// The value, or what onError gives for the error.
        /// </summary>
        public TValue Unwrap(Func<TError, TValue> onError)
        {
            return _isSuccess ? _value : onError(_error);
        }

        /// <summary>
        /// The value; the error is dropped.
        /// </summary>
        public Maybe<TValue> ToMaybe()
        {
            return _isSuccess ? new Maybe<TValue>(_value) : default(Maybe<TValue>);
        }
    }
}
