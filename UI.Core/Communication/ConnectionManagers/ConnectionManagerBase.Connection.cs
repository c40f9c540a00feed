/*
 * Opens, queries and closes a device link, and reads device info and power sources through the
 * shared Link object. The public entry points other than ConnectAndEnableLog wait on _semaphore
 * first, so only one of them talks to the device at a time. Each step returns a Result, and the
 * OnSuccess, OnFailure and OnBoth chains decide which later steps run. GetDeviceInfoInternal sends
 * an info command and parses the reply, and Connect, ConnectToDevice and ConnectAndEnableLog all
 * reuse it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;
using Jalterex.Functional;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Interfaces;
using Jalterex.Firmware;
using log4net;

namespace UI.Core.Communication.ConnectionManagers
{
    /// <summary>
    /// Base for implementing connection with specific device.
    /// </summary>
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        public async Task<Result<DeviceInfo>> ConnectToPort(string target, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                // The port-specific lookup runs inside the semaphore, so it cannot overlap another
                // guarded call on the link.
                return await GetDeviceInfoFromPortInternal(target, cancellationToken);
            }
            finally
            {
                // Releasing in finally keeps a thrown exception or a cancellation from leaving the
                // semaphore held, which would block every later guarded call.
                _semaphore.Release();
            }
        }

        public async Task<Result<DeviceInfo>> ConnectAndEnableLog(string target, CancellationToken cancellationToken)
        {
            Log.DebugFormat("Connecting to {0}", target);
            // Each step runs only if the one before it succeeded: open the port, send the
            // log-disable command, then read device info.
            var result = await Link.OpenConnection(target, cancellationToken)
                .OnSuccess(() => Link.WriteAsync(new DisableLogCommand(), cancellationToken))
                .OnSuccess(async () => await GetDeviceInfoInternal(cancellationToken));
            // Logging is switched back on only after a successful read.
            if (result.IsSuccess)
            {
                await Link.WriteAsync(new EnableLogCommand(), cancellationToken);
            }
            // The connection is closed whether the chain succeeded or failed, so the port is
            // released for the next target.
            await Link.CloseConnection();
            Log.DebugFormat("Finished with {0}", target);
            return result;
        }

        public async Task<Result<DeviceInfo>> ConnectToDevice(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                return await GetDeviceInfoInternal(cancellationToken);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<DeviceInfo>> Connect(string target, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                // OnFailure closes the link if opening, InternalConnect or the info read fails, so
                // a failed connect does not leave the port open.
                var result = await Link.OpenConnection(target, cancellationToken)
                    .OnSuccess(() => InternalConnect(cancellationToken))
                    .OnSuccess(() => GetDeviceInfoInternal(cancellationToken))
                    .OnFailure(CloseConnectionOnFailure);
                return result;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result> Disconnect(string target, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                // OnBoth closes the link after InternalDisconnect on success and on failure alike,
                // and passes the disconnect result through unchanged.
                return await InternalDisconnect(cancellationToken)
                    .OnBoth(async result =>
                    {
                        await Link.CloseConnection();
                        return result;
                    });
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<List<ResponseValue>>> GetPowerSources(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                // The read sends the fixed request bytes and is bounded by Timeout. A timeout or
                // empty read becomes a failed Result before ToPowerSources parses the reply.
                return await ResultTimeoutExtension.ExecuteWithTimeout(
                        token => Link.ReadAsync(token, new byte[] { 0x17, 0x1C, 0x14, 0x00, 0x0D }), Timeout,
                        "Read configuration timeout", cancellationToken).ToResult("Failed read configuration")
                    .OnSuccess(ToPowerSources);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<DeviceInfo>> GetDeviceInfoInternal(CancellationToken cancellationToken)
        {
            // The write must succeed before the timed read starts. A missing reply becomes a "Not
            // connected" failure, and a reply that GetInfoValues cannot parse becomes "Invalid
            // device info".
            return await Link.WriteAsync(new InfoCommand(), cancellationToken).OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Info command timeout", cancellationToken).ToResult("Not connected", Log)).OnSuccess(response => GetInfoValues(response).ToResult("Invalid device info", Log));
        }
    }
}
