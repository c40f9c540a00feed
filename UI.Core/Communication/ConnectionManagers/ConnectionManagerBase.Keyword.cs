/*
 * Sends keyword commands to a device over the shared Link and turns each reply into a KeywordInfo
 * result. Each public method waits on _semaphore before using Link and releases it in a finally
 * block. Inside, a write, a read bounded by Timeout and EvaluateResponse are chained with
 * OnSuccess, so a failed step skips the steps after it. GetKeywordStatusAsync and
 * GetKeywordStatusAndDisableLogAsync share GetKeywordStatusInternal, which takes no lock of its
 * own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;
using Jalterex.Functional;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.KeywordCommands;
using UI.Core.Communication.Interfaces;

namespace UI.Core.Communication.ConnectionManagers
{
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        public async Task<Result<KeywordInfo>> RemoveKeywordAsync(CancellationToken cancellationToken)
        {
            // WaitAsync is called without the cancellation token, so a cancelled caller still
            // waits for the lock; the token only affects the write and the read.
            await _semaphore.WaitAsync();
            try
            {
                var keywordCommand = new RemoveKeywordCommand();
                // The read is bounded both by Timeout and by the caller's token, and it runs only
                // if the write succeeded.
                return await Link.WriteAsync(keywordCommand, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Timeout", cancellationToken)
                        .ToResult("Failed to get keyword status"))
                    .OnSuccess(EvaluateResponse)
                    .ToResult("Failed to get response");
            }
            finally
            {
                // Releasing in finally frees the lock even when the write, the read or
                // EvaluateResponse throws, so later calls are not blocked.
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> ChangeKeywordAsync(string oldKeyword, string newKeyword, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                var keywordCommand = new ChangeKeywordCommand(oldKeyword, newKeyword);
                return await Link.WriteAsync(keywordCommand, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Timeout", cancellationToken)
                        .ToResult("Failed to change keyword"))
                    .OnSuccess(EvaluateResponse)
                    .ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> EnterKeywordAsync(string keyword, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                var keywordCommand = new EnterKeywordCommand(keyword);
                return await Link.WriteAsync(keywordCommand, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Timeout", cancellationToken)
                        .ToResult("Failed to change keyword"))
                    .OnSuccess(EvaluateResponse)
                    .ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatusAsync(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                return await GetKeywordStatusInternal(cancellationToken);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatusAndDisableLogAsync(string target, bool disableLog, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                // When disableLog is false, no connection is opened and target is ignored, so the
                // status query runs on whatever connection Link already has.
                if (disableLog)
                {
                    var logResult = await Link.OpenConnection(target, cancellationToken)
                        .OnSuccess(() => Link.WriteAsync(new DisableLogCommand(), cancellationToken));
                    if (logResult.IsFailure)
                    {
                        // The underlying error from OpenConnection or the DisableLogCommand write
                        // is replaced by this fixed message, and the status query is skipped.
                        return Result.Fail<KeywordInfo>("Failed to disable log");
                    }
                }

                // The result is held rather than returned so that logging is re-enabled whether
                // the status query succeeded or failed.
                var result = await GetKeywordStatusInternal(cancellationToken);

                if (disableLog)
                {
                    // The outcome of re-enabling the log is discarded, so the status result is
                    // returned even if this step fails. Flush runs only after the EnableLogCommand
                    // write succeeds.
                    await Link.WriteAsync(new EnableLogCommand(), cancellationToken)
                        .OnSuccess(() => Link.Flush(cancellationToken));
                }

                return result;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Callers must already hold _semaphore, because this method writes and reads on Link
        /// without locking.
        /// </summary>
        private async Task<Result<KeywordInfo>> GetKeywordStatusInternal(CancellationToken cancellationToken)
        {
            var keywordCommand = new GetKeywordStatusCommand();
            return await Link.WriteAsync(keywordCommand, cancellationToken)
                .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Timeout", cancellationToken)
                    .ToResult("Failed to get keyword status"))
                .OnSuccess(EvaluateResponse)
                .ToResult("Failed to get response");
        }
    }
}
