// Stand-in for the maker's Jalterex.Functional library: the extension methods on Result and Maybe
// that this project calls, with the shapes its callers use.
using System;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace Jalterex.Functional
{
    public static class ResultExtensions
    {
        public static Result OnSuccess(this Result result, Action action)
        {
            if (result.IsSuccess)
            {
                action();
            }

            return result;
        }

        public static Result<T> OnSuccess<T>(this Result<T> result, Action<T> action)
        {
            if (result.IsSuccess)
            {
                action(result.Value);
            }

            return result;
        }

        public static Result<K> OnSuccess<T, K>(this Result<T> result, Func<T, K> func) =>
            result.IsFailure ? Result.Fail<K>(result.Error) : Result.Ok(func(result.Value));

        public static Result<K> OnSuccess<T, K>(this Result<T> result, Func<T, Result<K>> func) =>
            result.IsFailure ? Result.Fail<K>(result.Error) : func(result.Value);

        public static Maybe<K> OnSuccess<T, K>(this Result<T> result, Func<T, Maybe<K>> func) =>
            result.IsFailure ? default(Maybe<K>) : func(result.Value);

        public static async Task<Result<K>> OnSuccess<T, K>(this Result<T> result, Func<T, Task<Result<K>>> func) =>
            result.IsFailure ? Result.Fail<K>(result.Error) : await func(result.Value).ConfigureAwait(false);

        public static async Task<Result> OnSuccess<T>(this Result<T> result, Func<T, Task<Result>> func) =>
            result.IsFailure ? Result.Fail(result.Error) : await func(result.Value).ConfigureAwait(false);

        public static Result<T> Ensure<T>(this Result<T> result, Func<T, bool> predicate, string error) =>
            result.IsSuccess && !predicate(result.Value) ? Result.Fail<T>(error) : result;

        public static Result<T> Ensure<T>(this Result<T> result, Func<T, bool> predicate, string error, Action onFailure)
        {
            if (result.IsSuccess && !predicate(result.Value))
            {
                onFailure();
                return Result.Fail<T>(error);
            }

            return result;
        }

        public static Result<T> OnFailure<T>(this Result<T> result, Action action)
        {
            if (result.IsFailure)
            {
                action();
            }

            return result;
        }

        public static async Task<Result<K>> Conditional<T, K>(this Result<T> result, Func<T, bool> predicate,
            Func<T, Task<Result<K>>> ifTrue, Func<T, Task<Result<K>>> ifFalse)
        {
            if (result.IsFailure)
            {
                return Result.Fail<K>(result.Error);
            }

            return predicate(result.Value) ? await ifTrue(result.Value).ConfigureAwait(false) : await ifFalse(result.Value).ConfigureAwait(false);
        }

        public static async Task<K> Conditional<T, K>(this Task<T> task, Func<T, bool> predicate,
            Func<T, Task<K>> ifTrue, Func<T, Task<K>> ifFalse)
        {
            var value = await task.ConfigureAwait(false);
            return predicate(value) ? await ifTrue(value).ConfigureAwait(false) : await ifFalse(value).ConfigureAwait(false);
        }

        public static Result<T> ToResult<T>(this Maybe<T> maybe, string error) =>
            maybe.HasValue ? Result.Ok(maybe.Value) : Result.Fail<T>(error);

        public static Result<T> ToResult<T>(this Maybe<T> maybe, string error, ILog log) =>
            maybe.HasValue ? Result.Ok(maybe.Value) : Result.Fail<T>(error, log);

        public static Result<T> ToResult<T>(this T value) where T : class =>
            value != null ? Result.Ok(value) : Result.Fail<T>("No value");
    }

    public static class TaskResultExtensions
    {
        public static async Task<Result> OnSuccess(this Task<Result> task, Action action) =>
            (await task.ConfigureAwait(false)).OnSuccess(action);

        public static async Task<Result> OnSuccess(this Task<Result> task, Func<Task> func)
        {
            var result = await task.ConfigureAwait(false);
            if (result.IsSuccess)
            {
                await func().ConfigureAwait(false);
            }

            return result;
        }

        public static async Task<Result> OnSuccess(this Task<Result> task, Func<Task<Result>> func)
        {
            var result = await task.ConfigureAwait(false);
            return result.IsFailure ? result : await func().ConfigureAwait(false);
        }

        public static async Task<Result<K>> OnSuccess<K>(this Task<Result> task, Func<Task<Result<K>>> func)
        {
            var result = await task.ConfigureAwait(false);
            return result.IsFailure ? Result.Fail<K>(result.Error) : await func().ConfigureAwait(false);
        }

        public static async Task<Result<T>> OnSuccess<T>(this Task<Result<T>> task, Action<T> action) =>
            (await task.ConfigureAwait(false)).OnSuccess(action);

        public static async Task<Result> OnSuccess<T>(this Task<Result<T>> task, Func<T, Task<Result>> func) =>
            await (await task.ConfigureAwait(false)).OnSuccess(func).ConfigureAwait(false);

        public static async Task<Maybe<K>> OnSuccess<T, K>(this Task<Result<T>> task, Func<T, Maybe<K>> func) =>
            (await task.ConfigureAwait(false)).OnSuccess(func);

        public static async Task<Result<K>> OnSuccess<T, K>(this Task<Result<T>> task, Func<T, Result<K>> func) =>
            (await task.ConfigureAwait(false)).OnSuccess(func);

        public static async Task<Result<T>> Ensure<T>(this Task<Result<T>> task, Func<T, bool> predicate, string error) =>
            (await task.ConfigureAwait(false)).Ensure(predicate, error);

        public static async Task<Result<T>> OnFailure<T>(this Task<Result<T>> task, Action action) =>
            (await task.ConfigureAwait(false)).OnFailure(action);

        public static async Task<Result> OnFailure(this Task<Result> task, Action<Result> action)
        {
            var result = await task.ConfigureAwait(false);
            if (result.IsFailure)
            {
                action(result);
            }

            return result;
        }

        public static async Task<T> OnBoth<T>(this Task<Result> task, Func<Result, Task<T>> func) =>
            await func(await task.ConfigureAwait(false)).ConfigureAwait(false);

        /// <summary>Runs the function whatever the result was (like finally) and keeps the first result.</summary>
        public static async Task<Result> OnBoth(this Task<Result> task, Func<Task<Result>> func)
        {
            var result = await task.ConfigureAwait(false);
            await func().ConfigureAwait(false);
            return result;
        }
    }

    public static class TaskMaybeExtensions
    {
        public static async Task<Result<T>> ToResult<T>(this Task<Maybe<T>> task, string error) =>
            (await task.ConfigureAwait(false)).ToResult(error);

        public static async Task<Result<T>> ToResult<T>(this Task<Maybe<T>> task, string error, ILog log) =>
            (await task.ConfigureAwait(false)).ToResult(error, log);
    }

    public static class ResultTimeoutExtension
    {
        /// <summary>Runs the function with a token that is cancelled after the time-out; None when it runs out or fails.</summary>
        public static async Task<Maybe<T>> ExecuteWithTimeout<T>(Func<CancellationToken, Task<Maybe<T>>> func, int timeout,
            string timeoutMessage, CancellationToken cancellationToken)
        {
            using (var source = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                source.CancelAfter(timeout);
                try
                {
                    return await func(source.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    return default(Maybe<T>);
                }
            }
        }
    }

    public static class Functional
    {
    }
}
