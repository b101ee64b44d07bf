using System;

namespace CyvoFen.Toolbox
{
    /// <summary>
    /// A value that may be absent. default(Maybe&lt;T&gt;) and a null value both stand for no value.
    /// </summary>
    public struct Maybe<T>
    {
        private readonly T _value;
        private readonly bool _hasValue;

        public Maybe(T value)
        {
            _value = value;
            _hasValue = value != null;
        }

        public static implicit operator Maybe<T>(T value)
        {
            return new Maybe<T>(value);
        }

        /// <summary>
        /// Maps the value when there is one; no value stays no value.
        /// </summary>
        public Maybe<TResult> Match<TResult>(Func<T, TResult> some)
        {
            return _hasValue ? new Maybe<TResult>(some(_value)) : default(Maybe<TResult>);
        }

        /// <summary>
        /// The value, or what none gives when there is no value.
        /// </summary>
        public T Unwrap(Func<T> none)
        {
            return _hasValue ? _value : none();
        }

        public Result<T, TError> ToResultWithError<TError>(TError error)
        {
            return _hasValue ? Result<T, TError>.Success(_value) : Result<T, TError>.Failure(error);
        }
    }
}
