/*
 * Routes each device command from the UI to the connection manager for the current device's link
 * type, serial or Bluetooth, and returns every outcome as a Result carrying a failure message. The
 * shared state is ConnectedDevice. Most public commands first fail with "Device not connected"
 * when it is null, then pick the manager from its ConnectionType and forward the call. Connect and
 * disconnect keep ConnectedDevice.Connected up to date, and the keyword commands keep
 * ConnectedDevice.Keyword in step with what the device accepted. The firmware and record-reading
 * commands subscribe to the manager's transmission events only while the call runs, and turn those
 * events into progress messages.
 */
namespace UI.Core
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using Factory.DynamicProperties;
    using FMB.Portation;
    using log4net;
    using SerialPortWrapper;
    using SerialPortWrapper.Response;
    using Jalterex.Firmware.Conventions;
    using Jalterex.Firmware.Events;
    using Jalterex.Functional;
    using Jalterex.WPF.Base;
    using UI.Core.Communication;
    using UI.Core.Communication.ConnectionManagers;
    using UI.Core.Communication.Events;
    using UI.Core.Communication.Interfaces;
    using UI.Core.EventMessenger;

    /// <summary>
    /// Implements the communication, device info, security and internal-status interfaces over the
    /// two managers built in the constructor. Its property setters go through SetProperty of the
    /// ViewModel base, so bound views follow changes to ConnectedDevice and DisconnectAsyncCommand.
    /// </summary>
    public class CommandExecutor : ViewModel, ICommunication, IDeviceInfo, ISecurity, IInternalStatus
    { 
        /// <summary>
        /// Logger named after the declaring type; it is passed to the "Link is busy" failure in
        /// OnGetDeviceInfoFromPort.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Private Fields

        /// <summary>
        /// Both managers are created once and handed out by GetConnectionManagerResult on every
        /// call, so whatever connection state a manager keeps is shared by all commands of that
        /// link type.
        /// </summary>
        private readonly SerialPortManager _serialPortManager;
        private readonly BlueToothManager _blueToothManager;

        #endregion

        /// <summary>
        /// Starts with an empty handler, so OnTransmissionStateChanged can raise it without a null
        /// check even when nobody has subscribed.
        /// </summary>
        public event ReadRecordsEventHandler OnReadRecords = (sender, args) => { };

        #region Public Properties

        /// <summary>
        /// The device the commands act on. When it is null, commands fail early.
        /// OnConnectAsyncCommand sets it back to null when a connect attempt fails.
        /// </summary>
        public ConnectedDevice ConnectedDevice
        {
            get { return _connectedDevice; }
            set { SetProperty(ref _connectedDevice, value); }
        }

        #endregion

        #region Constructor

        public CommandExecutor()
        {
            _serialPortManager = new SerialPortManager();
            _blueToothManager = new BlueToothManager();
            // The command runs the same null-checked disconnect path that callers can use
            // directly.
            DisconnectAsyncCommand = new AsyncCommand(OnDisconnectAsyncCommand);
        }

        #endregion

        #region Commands

        public IAsyncCommand DisconnectAsyncCommand
        {
            get { return _disconnectAsyncCommand; }
            set { SetProperty(ref _disconnectAsyncCommand, value); }
        }

        #endregion

        /// <summary>
        /// Maps the link type to its manager. Any other value gives a failed Result, "Invalid
        /// connection", and the OnSuccess steps chained after the lookup are then skipped, so
        /// callers receive that message.
        /// </summary>
        private Result<IConnectionManager> GetConnectionManagerResult(ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case ConnectionType.Serial:
                    {
                        return Result.Ok<IConnectionManager>(_serialPortManager);
                    }
                case ConnectionType.Bluetooth:
                    {
                        return Result.Ok<IConnectionManager>(_blueToothManager);
                    }
                default: return Result.Fail<IConnectionManager>("Invalid connection");
            }
        }

        #region Command Handlers

        #region Internal Device Status

        public async Task<Result<List<ResponseValue>>> OnGetInternalStatus(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<List<ResponseValue>>("Device not connected");
            }

            // A failed lookup is returned as it is; otherwise the result is the manager's list of
            // status values.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.GetInternalDeviceStatus(cancellationToken));
        }

        #endregion

        #region SD Card

        public async Task<Result> OnFormatMicroSd(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            // Passes the token to the manager, which does the formatting.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.FormatMicroSd(cancellationToken));
        }

        #endregion

        /// <summary>
        /// Probes a given port without needing ConnectedDevice. When the manager reports Connected,
        /// an open session holds the link, so the port is left alone and a completed "Link is busy"
        /// failure is returned and logged. WaitForRebootedDevice uses this method to poll.
        /// </summary>
        public async Task<Result<DeviceInfo>> OnGetDeviceInfoFromPort(string port, ConnectionType connectionType,
            CancellationToken cancellationToken)
        {
            return await GetConnectionManagerResult(connectionType)
                .Conditional(connectionManager => !connectionManager.Connected,
                    connectionManager => connectionManager.GetDeviceInfoFromPort(port, cancellationToken),
                    connectionManager => TaskEx.FromResult(Result.Fail<DeviceInfo>("Link is busy", Log)));
        }

        /// <summary>
        /// Command for connecting to device's communication port
        /// </summary>
        /// <param name="cancellationToken">Task's cancellation token</param>
        /// <returns>Connection result</returns>
        public async Task<Result<DeviceInfo>> OnConnectAsyncCommand(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<DeviceInfo>("Device not connected");
            }

            // A device already flagged as connected is disconnected first, so Connect starts on a
            // fresh link. The result of that disconnect is not checked.
            if (ConnectedDevice.Connected)
            {
                await OnDisconnectInternal(cancellationToken);
            }

            // Connects on the device's port, turns a reply without available info into "Failed to
            // connect", and marks the device connected only on success. Any failure, including an
            // unknown link type, clears ConnectedDevice, so later commands report "Device not
            // connected".
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.Connect(ConnectedDevice.Port, cancellationToken))
                .Ensure(deviceInfo => deviceInfo.InfoAvaliable, "Failed to connect")
                .OnSuccess(deviceInfo => { ConnectedDevice.Connected = true; })
                .OnFailure(() => { ConnectedDevice = null; });
        }

        /// <summary>
        /// Command for disconnecting from device's communication port
        /// </summary>
        /// <param name="cancellationToken">Task's cancellation token</param>
        /// <returns>Disconnection result</returns>
        public async Task<Result> OnDisconnectAsyncCommand(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            // The null check lives here because OnDisconnectInternal reads ConnectedDevice without
            // one.
            return await OnDisconnectInternal(cancellationToken);
        }

        /// <summary>
        /// Disconnect from device's communication port
        /// </summary>
        private async Task<Result> OnDisconnectInternal(CancellationToken cancellationToken)
        {
            // The Connected flag is cleared only after the manager reports a successful
            // disconnect; a failed disconnect leaves it true.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.Disconnect(ConnectedDevice.Port, cancellationToken))
                .OnSuccess(() => { ConnectedDevice.Connected = false; });
        }

        /// <summary>
        /// Command for reading device configuration
        /// </summary>
        /// <param name="cancellationToken">Read task's cancellation token</param>
        /// <returns>Reading's result</returns>
        public async Task<Result<List<ResponseValue>>> OnReadConfigurationAsyncCommand(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<List<ResponseValue>>("Device not connected");
            }

            // Returns the device's configuration as the manager's list of response values.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.ReadConfiguration(cancellationToken));
        }

        /// <summary>
        /// Command for storing device configuration
        /// </summary>
        /// <param name="cancellationToken">Storing task's cancellation token</param>
        /// <returns>Storing's result</returns>
        public async Task<Result> OnStoreConfigurationAsyncCommand(List<ITrackItem> trackItems, CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            // The track items are handed to the manager as given; writing them is left to the
            // manager.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.StoreConfiguration(trackItems, cancellationToken));
        }

        /// <summary>
        /// Command for resetting device configuration to default
        /// </summary>
        /// <param name="cancellationToken">Resetting task's cancellation token</param>
        /// <returns>Resetting's result</returns>
        public async Task<Result> OnResetToDefaultAsyncCommand(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            // Only the token is sent; the device itself decides what its defaults are.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.ResetToDefault(cancellationToken));
        }

        /// <summary>
        /// Command for device's firmware updating
        /// </summary>
        /// <param name="fileInfo">File containing firmware on PC</param>
        /// <param name="cancellationToken">Task's cancellation token</param>
        /// <returns>Firmware updating's result</returns>
        public async Task<Result> OnUpdateFirmwareAsyncCommand(FileInfo fileInfo, CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            // Takes the manager straight from the lookup instead of chaining on it, because the
            // same instance must be unsubscribed in the finally block.
            IConnectionManager connectionManager = GetConnectionManagerResult(ConnectedDevice.ConnectionType).Value;
            try
            {
                // Subscribing before the update starts lets the first transmission state reach the
                // messenger. The finally block removes the handler even if the update throws or is
                // cancelled, so repeated updates do not stack handlers.
                connectionManager.OnTransmissionStateChanged += OnTransmissionStateChanged;
                // the update takes the link over and ends the session: the port going away while the device reboots is no disconnect
                ConnectedDevice.Connected = false;
                // Order: update, then disconnect whether the update succeeded or failed, then wait
                // for the device to come back only if everything so far succeeded. The lambdas
                // read ConnectedDevice each time they run.
                var result = connectionManager.UpdateFirmware(ConnectedDevice.Imei, ConnectedDevice.FirmwareVersion, fileInfo, cancellationToken)
                    .OnBoth(() => connectionManager.Disconnect(ConnectedDevice.Port, cancellationToken))
                    .OnSuccess(() => WaitForRebootedDevice(ConnectedDevice.Port, ConnectedDevice.ConnectionType, cancellationToken));
                // Awaiting inside the try keeps the progress handler attached until the wait for
                // the rebooted device has finished.
                return await result;
            }
            finally
            {
                connectionManager.OnTransmissionStateChanged -= OnTransmissionStateChanged;
            }
        }

        /// <summary>
        /// Probes the port until the device that rebooted after its update answers again, as long as the firmware page waits
        /// for it (two minutes); then the update has ended.
        /// </summary>
        private async Task WaitForRebootedDevice(string port, ConnectionType connectionType, CancellationToken cancellationToken)
        {
            // The deadline is two minutes on the local clock. With one second of delay after each
            // failed probe, plus the time a probe takes, that allows roughly 120 probes at most.
            var deadline = DateTime.Now.AddMinutes(2);
            // When the deadline passes or cancellation is requested, the loop ends quietly: no End
            // message is sent, and the method still completes normally.
            while (DateTime.Now < deadline && !cancellationToken.IsCancellationRequested)
            {
                // A probe succeeds only if the manager is not connected and the device answers on
                // the port. The first success sends End and stops the loop.
                if ((await OnGetDeviceInfoFromPort(port, connectionType, cancellationToken)).IsSuccess)
                {
                    Messenger.Instance.Send(new FirmwareUpdatedEventArgs(port, FirmwareUpdateState.End));
                    return;
                }

                // The delay does not take the token, so a cancellation is noticed at the next loop
                // check, up to a second later.
                await TaskEx.Delay(1000);
            }
        }

        /// <summary>
        /// Command for device's records reading
        /// </summary>
        /// <param name="fileInfo">File that will contain records on PC</param>
        /// <param name="token">Task's cancellation token</param>
        /// <returns>Reading records's result</returns>
        public async Task<Result> OnReadRecordsAsyncCommand(FileInfo fileInfo, CancellationToken token)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            Result<IConnectionManager> connectionManagerResult =
                GetConnectionManagerResult(ConnectedDevice.ConnectionType);
            // Takes the manager straight from the lookup for the same reason as in the firmware
            // update: the handler subscribed here must be removed from this same instance.
            IConnectionManager connectionManager = connectionManagerResult.Value;

            try
            {
                connectionManager.OnTransmissionStateChanged += OnTransmissionStateChanged;
                // The manager writes the records to fileInfo. While it runs, its transmission
                // events reach subscribers through OnReadRecords.
                return await connectionManager.ReadRecords(ConnectedDevice.Port, fileInfo, token);
            }
            finally
            {
                connectionManager.OnTransmissionStateChanged -= OnTransmissionStateChanged;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Translates manager transmission events. Firmware events go to the messenger tagged with
        /// the device's port; record reading, receive and upload events go to OnReadRecords. Other
        /// types and unlisted states are ignored.
        /// </summary>
        private void OnTransmissionStateChanged(object sender, TransmissionEventArgs args)
        {
            // The port is read when the event arrives, so ConnectedDevice must stay non-null for
            // as long as a transmission is running.
            string port = ConnectedDevice.Port;
            switch (args.TransmissionType)
            {
                case TransmissionType.Firmware:
                    switch (args.TransmissionState)
                    {
                        case TransmissionState.Initializing:
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(port, FirmwareUpdateState.Initializing)); break;
                        case TransmissionState.UARTBootModeEntered:
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(port, FirmwareUpdateState.UartMode)); break;
                        case TransmissionState.TransmissionStarted:
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(port, FirmwareUpdateState.TransmittionStart)); break;
                        case TransmissionState.TransmissionProgressChanged:
                            // Uses the constructor that carries the progress value instead of a
                            // named state.
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(port, args.Progress)); break;
                        case TransmissionState.TransmissionEnded:
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(port, FirmwareUpdateState.TransmittionEnd)); break;
                        case TransmissionState.FileTransmitted:
                            // A transmitted file is reported as Rebooting; the End state follows
                            // later, from WaitForRebootedDevice.
                            Messenger.Instance.Send(new FirmwareUpdatedEventArgs(port, FirmwareUpdateState.Rebooting)); break;
                    }
                    break;
                case TransmissionType.RecordsReading:
                case TransmissionType.Receive:
                case TransmissionType.Upload:
                    switch (args.TransmissionState)
                    {
                        case TransmissionState.Initializing:
                        // Processing counts as initializing only for Receive; for RecordsReading
                        // and Upload it falls through to the progress case below. This guarded
                        // label must stay above the plain Processing case, which would otherwise
                        // catch it first.
                        case TransmissionState.Processing when args.TransmissionType == TransmissionType.Receive:
                            OnReadRecords(this, new ReadRecordsEventArgs(ReadRecordsState.Initializing)); break;
                        // The two naming schemes of the transmission states map onto one
                        // read-records state.
                        case TransmissionState.TransmissionStart:
                        case TransmissionState.Started:
                            OnReadRecords(this, new ReadRecordsEventArgs(ReadRecordsState.Transmiting)); break;
                        case TransmissionState.Processing:
                        case TransmissionState.Running:
                            OnReadRecords(this, new ReadRecordsEventArgs(args.Progress)); break;
                        case TransmissionState.TransmissionEnd:
                        case TransmissionState.Finished:
                            OnReadRecords(this, new ReadRecordsEventArgs(ReadRecordsState.TransmittionEnd)); break;
                        // Failed is passed on only as an Error state; the command's outcome still
                        // comes from the Result of ReadRecords.
                        case TransmissionState.Failed:
                            OnReadRecords(this, new ReadRecordsEventArgs(ReadRecordsState.Error)); break;
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Command for retrieving device's informations
        /// </summary>
        /// <param name="cancellationToken">Task's cancellation token</param>
        /// <returns>Device's informations retrieving's result</returns>
        public async Task<Result<DeviceInfo>> OnGetDeviceInfo(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<DeviceInfo>("Device not connected");
            }

            // Unlike OnGetDeviceInfoFromPort, this queries the device over the session that is
            // already open, with no busy check.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.GetDeviceInfo(cancellationToken));
        }

        /// <summary>
        /// Command for changing sim pin code
        /// </summary>
        /// <param name="operationCode">Operation to be perfomed</param>
        /// <param name="currentPin">Current Pin code of sim card</param>
        /// <param name="newPin">New Pin code of sim card (used only when <paramref name="operationCode"/> is changing mode)</param>
        /// <param name="cancellationToken">Task's cancellation token</param>
        public async Task<Result<SimOperationInfo>> OnSimPinOperationAsyncCommand(string operationCode, string currentPin, string newPin,
            CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<SimOperationInfo>("Device not connected");
            }

            // The manager also receives the port, alongside the operation code and both PIN
            // strings.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.SimPinOperation(ConnectedDevice.Port, operationCode, currentPin, newPin, cancellationToken));
        }

        public async Task<Result> OnResetSentData(CancellationToken token)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            // The four reset commands differ only in which manager call they forward to.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.ResetSentData(token));
        }

        public async Task<Result> OnResetReceivedData(CancellationToken token)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.ResetReceivedData(token));
        }

        public async Task<Result> OnResetReceivedSms(CancellationToken token)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.ResetReceivedSms(token));
        }

        public async Task<Result> OnResetSentSms(CancellationToken token)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail("Device not connected");
            }

            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.ResetSentSms(token));
        }

        public async Task<Result<KeywordInfo>> SetKeyword(string keyword, string keywordRepeat, CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<KeywordInfo>("Device not connected");
            }

            // Keyword changes only when the manager call succeeds and the device reports
            // ResultSuccess; otherwise it is assigned its own value. For example, a rejected "abc"
            // keeps the previous keyword.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.SetKeyword(keyword, keywordRepeat, cancellationToken))
                .OnSuccess(x => ConnectedDevice.Keyword = x.ResultSuccess ? keyword : ConnectedDevice.Keyword);
        }


        public async Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<KeywordInfo>("Device not connected");
            }

            // Same rule as SetKeyword: a keyword the device accepts becomes the stored one.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.EnterKeyword(keyword, cancellationToken))
                .OnSuccess(x => ConnectedDevice.Keyword = x.ResultSuccess ? keyword : ConnectedDevice.Keyword);
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<KeywordInfo>("Device not connected");
            }

            // Only reads the status; ConnectedDevice.Keyword is not changed.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.GetKeywordStatus(cancellationToken));
        }

        /// <summary>
        /// This overload passes a target and a flag for disabling logging, with the same null guard
        /// written without braces.
        /// </summary>
        public async Task<Result<KeywordInfo>> GetKeywordStatus(string target, bool disableLog, CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null) 
                return Result.Fail<KeywordInfo>("Device not connected");

            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.GetKeywordStatus(target, disableLog, cancellationToken));
        }

        public async Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<KeywordInfo>("Device not connected");
            }

            // A successful removal clears Keyword to null; if ResultSuccess is false, the stored
            // keyword stays.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.RemoveKeyword(cancellationToken))
                .OnSuccess(x => ConnectedDevice.Keyword = x.ResultSuccess ? null : ConnectedDevice.Keyword);
        }

        public async Task<Result<KeywordInfo>> ChangeKeyword(string oldKeyword, string newKeyword, CancellationToken cancellationToken)
        {
            if (ConnectedDevice == null)
            {
                return Result.Fail<KeywordInfo>("Device not connected");
            }

            // Only newKeyword is stored on success; oldKeyword is just sent to the manager.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.ChangeKeyword(oldKeyword, newKeyword,
                    cancellationToken))
                .OnSuccess(x => ConnectedDevice.Keyword = x.ResultSuccess ? newKeyword : ConnectedDevice.Keyword);
        }

        public async Task<Result<string>> 
            OnGetUnlockCode(string target, CancellationToken token)
        {
            if (ConnectedDevice is null)
            {
                return Result.Fail<string>("Device not connected");
            }

            // Asks the manager for an unlock code for the given target string and returns it
            // unchanged.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.GetUnlockCode(target, token));
        }

        public async Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken token)
        {
            if (ConnectedDevice is null)
            {
                return Result.Fail<KeywordInfo>("Device not connected");
            }

            // Unlike the keyword commands, unlocking leaves ConnectedDevice.Keyword as it is.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.UnlockDevice(code, token));
        }

        public async Task<Result<byte[]>> GetActualLlsIds(CancellationToken token)
        {
            if (ConnectedDevice is null)
            {
                return Result.Fail<byte[]>("Device not connected");
            }

            // Returns the byte array exactly as the manager supplies it.
            return await GetConnectionManagerResult(ConnectedDevice.ConnectionType)
                .OnSuccess(connectionManager => connectionManager.GetActualLlsIds(token));
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Backing fields for the properties above; they are written only through SetProperty, so
        /// changes raise notifications.
        /// </summary>
        private ConnectedDevice _connectedDevice;
        private IAsyncCommand _disconnectAsyncCommand;

        #endregion
    }
}
