/*
 * Wraps each device operation of the connection manager in a connect, run and disconnect sequence
 * over a shared Link. Most public methods first call InternalConnect, which succeeds only when the
 * Link is already open and then locks the device through Connect. They then run one device
 * operation and call InternalDisconnect to unlock it, returning the operation's result rather than
 * the disconnect's. A failed connect short-circuits into a failed result carrying the connect
 * error, so the operation is never attempted. The port-based variants open and close a given
 * target themselves, while EnterKeyword and UpdateFirmware add no wrapper of their own.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using SerialPortWrapper;
using SerialPortWrapper.Response;
using Jalterex.Firmware;
using Jalterex.Firmware.Events;
using Jalterex.Functional;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.AdvancedCommands;
using UI.Core.Communication.Commands.StoreConfiguration;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Responses;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Factory.DynamicProperties;

using static Jalterex.Functional.Functional;

namespace UI.Core.Communication.ConnectionManagers
{
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        #region - TransmissionEvents -

        public event TransmissionEventHandler OnTransmissionStateChanged;

        #endregion

        /// <summary>
        /// Supplied by each derived manager.
        /// </summary>
        public abstract int Timeout { get; }

        /// <summary>
        /// Reports false when no Link has been assigned yet instead of throwing, and otherwise
        /// mirrors the Link's own state.
        /// </summary>
        public bool Connected => Link != null && Link.Connected;

        #region - Connection -

        /// <summary>
        /// Does not open the port. It expects the Link to be open already and only checks that
        /// before sending the lock step through Connect. A closed link yields a failed Result with
        /// a fixed message, logged at Info level, so the port must be opened before any wrapped
        /// operation is used.
        /// </summary>
        private async Task<Result> InternalConnect(CancellationToken cancellationToken)
        {
            // 1. Connect to port: the port is opened by Connect(target)
            if (!Link.Connected)
            {
                Log.Info("Failed to connect to link");

                return Result.Fail("Failed to connect to link");
            }

            // 2. Lock device
            var commandResult = await Connect(cancellationToken);

            // The lock step's result is passed through unchanged, so a device that refuses the
            // lock also makes the caller skip its operation.
            return commandResult;
        }

        // 1. Disconnects from port: the port is closed by Disconnect(target)
        // 2. Unlock device
        private async Task<Result> InternalDisconnect(CancellationToken cancellationToken)
        {
            // Only the unlock step runs here. Callers keep this result in a local and return their
            // operation's outcome instead, so a failed unlock does not turn a successful read or
            // write into a failure.
            var commandResult = await Disconnect(cancellationToken);

            return commandResult;
        }

        #endregion

        #region - DeviceInfo -

        public virtual async Task<Result<DeviceInfo>> GetDeviceInfo(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                // Re-wraps the non-generic connect error as a failed Result of DeviceInfo, keeping
                // the message text.
                return Result.Fail<DeviceInfo>(connectResult.Error);
            }

            // Runs only after a successful connect. Its result, success or failure, is what the
            // caller receives, and the disconnect below still runs in both cases.
            var deviceInfoResult = await GetDeviceInfoInternal(cancellationToken).ConfigureAwait(false);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return deviceInfoResult;
        }

        public virtual async Task<Result<DeviceInfo>> GetDeviceInfoFromPort(string target, CancellationToken cancellationToken)
        {
            // Unlike the other wrappers, a null target throws instead of producing a failed
            // result.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Uses the target-specific Connect rather than InternalConnect, so the open-link
            // precondition of InternalConnect is not checked here.
            var connectResult = await Connect(target, cancellationToken);

            if(connectResult.IsFailure)
            {
                return connectResult;
            }

            var deviceInfoResult = await GetDeviceInfoFromPortInternal(target, cancellationToken).ConfigureAwait(false);

            // Disconnects the same target used above. As elsewhere, its result does not affect
            // what is returned.
            var disconnectResult = await Disconnect(target, cancellationToken).ConfigureAwait(false);

            return deviceInfoResult;
        }

        private async Task<Result<DeviceInfo>> GetDeviceInfoFromPortInternal(string target, CancellationToken cancellationToken)
        {
            // Reads through the same path GetDeviceInfo uses, over the link the caller has opened
            // for the target.
            return await GetDeviceInfoInternal(cancellationToken);
        }

        #endregion

        #region - ConnectDisconnect -

        #endregion

        #region - Configuration -

        #region - Read -

        /// <summary>
        ///     Reads and provides stored device configuration / settings.
        /// </summary>
        public async Task<Result<List<ResponseValue>>> ReadConfiguration(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<List<ResponseValue>>(connectResult.Error);
            }

            // Reads the stored settings while the device is locked. Whatever this returns is
            // handed back after the unlock step.
            var readCfgResult = await GetDeviceConfigurationAsync(cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return readCfgResult;
        }

        #endregion

        #region - Write -

        /// <summary>
        ///     TrackItems that are present in report.
        /// </summary>
        public virtual async Task<Result> StoreConfiguration(List<ITrackItem> propertyEntries, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return connectResult;
            }

            // Writes the tracked entries while the device is locked.
            var storeConfigResult = await SetDeviceConfigurationAsync(propertyEntries, cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            // Collapses the typed store result into a plain Result, keeping only success or the
            // error text, so callers never see the store payload.
            return storeConfigResult.IsSuccess ? Result.Ok() : Result.Fail(storeConfigResult.Error);
        }

        #endregion

        #endregion

        #region - SIMOperations -

        public virtual async Task<Result<SimOperationInfo>> SimPinOperation(string port, string operationCode, string currentPin, string newPin, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<SimOperationInfo>(connectResult.Error);
            }

            // operationCode, currentPin and newPin are handed over as given. No checks on them
            // happen at this level, so null or empty values reach the operation unchanged.
            var simPinOperationResult = await SimOperationAsync(operationCode, currentPin, newPin, cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return simPinOperationResult;
        }

        #endregion

        #region - KeywordOperations -

        #region - Classic -

        /// <param name="keyword">The Keyword.</param>
        /// <param name="keywordRepeat">The Keyword repeat.</param>
        public async Task<Result<KeywordInfo>> SetKeyword(string keyword, string keywordRepeat, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<KeywordInfo>(connectResult.Error);
            }

            // keyword and keywordRepeat are forwarded as a pair without being compared at this
            // level.
            var keywordResult = await SetKeywordAsync(keyword, keywordRepeat, cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken)
        {
            // Skips the connect and unlock wrapper. It only requires the link to be open and
            // leaves the device's lock state as it is, so it fits into a session the caller has
            // already connected.
            if (!Link.Connected)
            {
                Log.Info("Failed to connect to link");

                return Result.Fail<KeywordInfo>("Failed to connect to link");
            }

            var keywordResult = await EnterKeywordAsync(keyword, cancellationToken);

            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<KeywordInfo>(connectResult.Error);
            }

            var keywordResult = await GetKeywordStatusInternal(cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatus(string target, bool disableLog, CancellationToken cancellationToken)
        {
            // Opens the link for the target through Link.OpenConnection instead of
            // InternalConnect, so the caller need not have opened the port first.
            var connectResult = await Link.OpenConnection(target, cancellationToken);

            if (connectResult.IsFailure)
            {
                // Logs the same fixed text as InternalConnect but returns the error from
                // OpenConnection, not the fixed message.
                Log.Info("Failed to connect to link");

                return Result.Fail<KeywordInfo>(connectResult.Error);
            }

            var keywordResult = await GetKeywordStatusInternal(cancellationToken);

            // The status read's result is returned even if disconnecting the target fails.
            var disconnectResult = await Disconnect(target, cancellationToken);

            return keywordResult;
        }

        #endregion

        #region - Additional -

        public async Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<KeywordInfo>(connectResult.Error);
            }

            // Runs only after a successful connect. The removal result is returned as is after the
            // unlock step.
            var keywordResult = await RemoveKeywordAsync(cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> ChangeKeyword(string oldKeyword, string newKeyword, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<KeywordInfo>(connectResult.Error);
            }

            // Both keywords are forwarded unchanged. Any comparison between old and new is not
            // made at this level.
            var keywordResult = await ChangeKeywordAsync(oldKeyword, newKeyword, cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return keywordResult;
        }

        #endregion

        #region - UnlockDevice -

        public async Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<KeywordInfo>(connectResult.Error);
            }

            // Unlocking is an attempt to enter the code as a keyword, made inside the usual
            // connect and disconnect pair, unlike EnterKeyword, which expects the session to be
            // set up already.
            var unlockResult = await TryEnterKeyword(code, cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return unlockResult;
        }

        #endregion

        #endregion

        #region - Functions -

        #region - ResetToDefault -

        public virtual async Task<Result> ResetToDefault(CancellationToken cancellationToken)
        {
            var result = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (result.IsFailure)
            {
                // The connect failure is returned as it is, since both sides are plain Result.
                return result;
            }

            // Reaches the factory reset only after a successful lock, and its result is returned
            // unchanged.
            var defResult = await ResetToFactory(cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            return defResult;
        }

        #endregion

        #region - ReadRecords -

        /// <summary>
        /// ReadRecords
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="fileInfo"></param>
        /// <param name="token"></param>
        public async Task<Result> ReadRecords(string port, FileInfo fileInfo, CancellationToken token)
        {
            var connectResult = await InternalConnect(token).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return connectResult;
            }

            // Delegates to the overload with null as its second argument, inside this method's own
            // connect and disconnect pair. port is forwarded to that overload as given.
            var result = await ReadRecords(port, null, fileInfo, token);

            var disconnectResult = await InternalDisconnect(token).ConfigureAwait(false);

            return result;
        }

        #endregion

        #region - UpdateFirmware -

        /// <summary>
        /// UpdateFirmware
        /// </summary>	
        /// <param name="imei">The device IMEI.</param>
        /// <param name="version">The firmware version.</param>
        /// <param name="fileInfo">The hex file path.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        public async Task<Result> UpdateFirmware(string imei, string version, FileInfo fileInfo, CancellationToken cancellationToken)
        {
            // Passes null as the second argument to the fuller overload. Unlike the neighbouring
            // wrappers, it adds no connect or disconnect step of its own.
            return await UpdateFirmware(imei, null, version, fileInfo, cancellationToken);
        }

        #endregion

        #region - Internal device status -

        public async Task<Result<List<ResponseValue>>> GetInternalDeviceStatus(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                return Result.Fail<List<ResponseValue>>(connectResult.Error);
            }

            // Status values come back as a list of ResponseValue, like ReadConfiguration, and are
            // returned still typed.
            var propertiesResult = await GetStatusDataAsync(cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            return propertiesResult;
        }

        #endregion

        #region - Microsd -

        public virtual async Task<Result> FormatMicroSd(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (connectResult.IsFailure)
            {
                // Rebuilds the failure from the error text rather than returning connectResult
                // directly, although both are plain Result.
                return Result.Fail(connectResult.Error);
            }

            var formatMicroSd = await FormatSdCardAsync(cancellationToken);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            // As in StoreConfiguration, the typed SD-card result is reduced to success or its
            // error text before returning.
            return formatMicroSd.IsSuccess ? Result.Ok() : Result.Fail(formatMicroSd.Error);
        }

        #endregion

        #endregion
    }
}
