// Stand-in for the maker's Jalterex.Functional library (not served by any registry):
// Result, Result<T> and Maybe<T> with the members this project calls.
using System;
using log4net;

namespace Jalterex.Functional
{
    public struct Result
    {
        private readonly string _error;

        private Result(bool isFailure, string error)
        {
            IsFailure = isFailure;
            _error = error;
        }

        public bool IsFailure { get; }

        public bool IsSuccess => !IsFailure;

        public string Error => _error;

        public static Result Ok() => new Result(false, null);

        public static Result<T> Ok<T>(T value) => new Result<T>(false, value, null);

        public static Result Fail(string error) => new Result(true, error);

        public static Result Fail(string error, ILog log)
        {
            log?.Error(error);
            return Fail(error);
        }

        public static Result<T> Fail<T>(string error) => new Result<T>(true, default(T), error);

        public static Result<T> Fail<T>(string error, ILog log)
        {
            log?.Error(error);
            return Fail<T>(error);
        }
    }

    public struct Result<T>
    {
        private readonly T _value;

        internal Result(bool isFailure, T value, string error)
        {
            IsFailure = isFailure;
            _value = value;
            Error = error;
        }

        public bool IsFailure { get; }

        public bool IsSuccess => !IsFailure;

        public string Error { get; }

        public T Value
        {
            get
            {
                if (IsFailure)
                {
                    throw new InvalidOperationException("There is no value for failure: " + Error);
                }

                return _value;
            }
        }

        public static implicit operator Result(Result<T> result) =>
            result.IsSuccess ? Result.Ok() : Result.Fail(result.Error);
    }

    public struct Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
            HasValue = value != null;
        }

        public bool HasValue { get; }

        public T Value => HasValue ? _value : throw new InvalidOperationException("Maybe has no value");

        public static Maybe<T> None => default(Maybe<T>);

        public static implicit operator Maybe<T>(T value) => new Maybe<T>(value);
    }
}
