/*
 * Runs three request-and-reply exchanges with the device over Link: fetching an unlock code,
 * entering a keyword code, and resetting to factory settings. Each method holds _semaphore for its
 * whole exchange and releases it in finally, so a write and its matching read are not mixed with
 * another caller's traffic. Replies are read through ExecuteWithTimeout with this.Timeout, and
 * each step's Result is chained so the first failure becomes the method's result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Jalterex.Functional;

using UI.Core.Communication.Commands;
namespace UI.Core.Communication.ConnectionManagers
{
    using UI.Core.Communication.Commands.KeywordCommands;
    using UI.Core.Communication.Commands.StoreConfiguration;
    using UI.Core.Communication.Interfaces;

    /// <summary>
    ///     Base class for making connection managers for differend types
    /// </summary>
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        public async Task<Result<string>> GetUnlockCode(string target, CancellationToken cancellationToken)
        {
            // The wait itself takes no cancellationToken, so a cancelled caller still queues for
            // the semaphore.
            await this._semaphore.WaitAsync();

            try
            {
                // Opening the connection and disabling the log are chained, so the disable command
                // is sent only if the connection opened.
                var disableLogResult = await this.Link.OpenConnection(target, cancellationToken)
                    .OnSuccess(() => this.Link.WriteAsync(new DisableLogCommand(), cancellationToken));
                if (disableLogResult.IsFailure)
                {
                    return Result.Fail<string>("Failed to disable log");
                }

                var requestUnlockCommand = new GetKeywordUnlockCommand();
                var getCodeResult = await this.Link.WriteAsync(requestUnlockCommand, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => this.Link.ReadAsync(token), this.Timeout, "Timeout", cancellationToken)
                        .ToResult("Failed to get unlock code"));

                // Sent before getCodeResult is inspected, so logging is switched back on even when
                // the code request or its read failed or timed out.
                var enableLogResult = await this.Link.WriteAsync(new EnableLogCommand(), cancellationToken)
                    .OnSuccess(this.GetDefaultSuccess);
                
                if (getCodeResult.IsFailure)
                {
                    return Result.Fail<string>(getCodeResult.Error);
                }

                // A reply without the expected prefix is rejected before any text is stripped.
                if (!getCodeResult.Value.ResponseText.StartsWith("<UNLCKCODE>"))
                {
                    return Result.Fail<string>("Invalid response");
                }

                // Strips the prefix and colon from the reply, so "<UNLCKCODE>:1234" yields "1234".
                var code = getCodeResult.Value.ResponseText.Replace("<UNLCKCODE>:", string.Empty);

                return Result.Ok(code);
            }
            finally
            {
                this._semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> TryEnterKeyword(string code, CancellationToken cancellationToken)
        {
            await this._semaphore.WaitAsync();

            try
            {
                var command = new UnlockCommand(code);

                // The write, the timed read and EvaluateResponse run in order, and a failure at
                // any step skips the rest.
                var responseResult = await this.Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => this.Link.ReadAsync(token), this.Timeout, "Timeout", cancellationToken)
                        .ToResult("Failed enter keyword"))
                    .OnSuccess(EvaluateResponse)
                    .ToResult("Failed to get response");
                
                return responseResult;
            }
            finally
            {
                this._semaphore.Release();
            }
        }

        public async Task<Result> ResetToFactory(CancellationToken cancellationToken)
        {
            await this._semaphore.WaitAsync();

            try
            {
                var command = new ResetToDefaultCommand();
                var storeConfigurationCommand = new StoreConfigurationCommand();
                // The reset reply must begin with the completion text before the configuration is
                // stored, so a failed reset is never saved.
                var responseResult = await this.Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => this.Link.ReadAsync(token, new byte[] { 13 }), this.Timeout, "Timeout", cancellationToken)
                        .ToResult("Failed reset to default"))
                    .Ensure(response => response.ResponseText.StartsWith("<Resetting Factory Settings ....Complete>"), "Reset failed")
                    .OnSuccess(response => this.Link.WriteAsync(storeConfigurationCommand, cancellationToken))
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => this.Link.ReadAsync(token, new byte[] { 13 }), this.Timeout, "Timeout", cancellationToken)
                        .ToResult("Failed get responce"))
                    .OnSuccess(this.GetStoreConfigurationValue)
                    .Ensure(numberOfParameters => numberOfParameters == 0, "Save command failed");

                return responseResult;
            }
            finally
            {
                this._semaphore.Release();
            }
        }
    }
}
