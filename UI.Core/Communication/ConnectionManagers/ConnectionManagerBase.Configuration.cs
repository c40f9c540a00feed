/*
 * Sends configuration, SIM PIN and keyword commands to a device over the shared Link, one request
 * at a time. Each method takes _semaphore before writing, so a command and its matching read
 * cannot interleave with another call on this manager. Each method releases the semaphore in
 * finally, whether the chain fails or throws. Each call writes a command, then waits up to Timeout
 * for a reply, and parses it only when both steps succeed. Any failure skips the remaining
 * OnSuccess steps and comes back as a failed Result carrying that step's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Jalterex.WPF.Base;
using Jalterex.Functional;

using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using InTheHand.Net;
using log4net;
using SerialPortWrapper;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.StoreConfiguration;
using UI.Core.Communication.Commands.KeywordCommands;
using UI.Core.Factory.DynamicProperties;


namespace UI.Core.Communication.ConnectionManagers
{
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        private async Task<Result<List<ResponseValue>>> GetDeviceConfigurationAsync(CancellationToken cancellationToken)
        {
            // WaitAsync is given no token, so cancellation can only take effect once the lock is
            // held and the write or read starts.
            await _semaphore.WaitAsync();

            try
            {
                // The read's second argument comes from
                // SerialPortProtocol.GetLastResponseByteValue(). A reply that GetParameters cannot
                // turn into a list becomes an "Invalid configuration" failure, with Log passed
                // along to ToResult.
                return await Link
                    .WriteAsync(new ReadConfigurationCommand(), cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, SerialPortProtocol.GetLastResponseByteValue()),
                            Timeout,
                            "Failed to get response",
                            cancellationToken)
                        .ToResult("Failed to get response"))
                    .OnSuccess(response => GetParameters(response).ToResult("Invalid configuration", Log));
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task<Result> SetDeviceConfigurationAsync(List<ITrackItem> propertyEntries, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();

            try
            {
                // Every tracked entry becomes an id and model-value pair, and
                // SetParametersCommand.Create groups the pairs into one or more commands that are
                // sent in order below.
                var commands = SetParametersCommand.Create(propertyEntries.Select(c => new SetParameter(c.Id, c.GetModelValue())));

                foreach (var command in commands)
                {
                    // The reply must report as many parameters as the command carried. For
                    // example, a command with 5 parameters answered with 4 fails with
                    // "SETPARAM_RESULT does not match".
                    var result = await Link
                        .WriteAsync(command, cancellationToken)
                        .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                                token => Link.ReadAsync(token, new byte[] { 13 }),
                                Timeout,
                                "Failed to get response",
                                cancellationToken)
                            .ToResult("Failed to get response"))
                        .OnSuccess(GetSetParametersValue)
                        .Ensure(paramCount => paramCount == command.ParameterCount, "SETPARAM_RESULT does not match");

                    // Returning at the first failing command means later commands and the store
                    // command are never sent.
                    if (result.IsFailure)
                    {
                        return result;
                    }
                }

                // The store command is written only after every parameter command has succeeded.
                // Its parsed reply must be exactly 0, and any other value fails with "Save command
                // failed".
                return await Link
                    .WriteAsync(new StoreConfigurationCommand(), cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed get responce"))
                    .OnSuccess(GetStoreConfigurationValue)
                    .Ensure(result => result == 0, "Save command failed");
            }
            catch (ArgumentException exception)
            {
                // a batch whose command would be longer than the device takes is not sent
                return Result.Fail(exception.Message);
            }
            finally
            {
                // Releasing here also covers the early return and the caught ArgumentException, so
                // the next caller is not blocked.
                _semaphore.Release();
            }
        }

        public async Task<Result<SimOperationInfo>> SimOperationAsync(
            string operationCode,
            string currentPin,
            string newPin,
            CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();

            try
            {
                // The operation code and both PINs go out in one command, and this method only
                // sends them without checking them.
                var commandToWrite = new SimPinOperationCommand(operationCode, currentPin, newPin);

                // Here ReadAsync gets null as its second argument. The value from
                // GetSimOperationInfoValues is turned into a Result by ToResult, which fails with
                // "Failed to get response" when it has none.
                return await Link.WriteAsync(commandToWrite, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, null),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed set simpin"))
                    .OnSuccess(GetSimOperationInfoValues)
                    .ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> SetKeywordAsync(
            string keyword,
            string keywordRepeat,
            CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();

            try
            {
                // The keyword and its repeat are sent together, and only EvaluateResponse decides
                // from the device reply whether the call succeeded.
                var commandToWrite = new SetKeywordCommand(keyword, keywordRepeat);

                return await Link.WriteAsync(commandToWrite, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, null),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to set keyword"))
                    .OnSuccess(EvaluateResponse)
                    .ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

    }
}
