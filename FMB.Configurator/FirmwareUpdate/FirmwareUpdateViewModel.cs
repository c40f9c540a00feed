/*
 * Runs a firmware-flash screen. On init it subscribes to firmware progress messages and starts the
 * update command for the file given to the constructor. Each progress message sets the model's
 * visibility flags, message text, port name and percentage. Once the device reboots, a two-minute
 * countdown runs until an End or Error message sets the shared _completed flag; if neither
 * arrives, the model shows recovery steps as an error. End raises OnSuccess, while a failed
 * command raises OnFailure and sends a failure notification.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UI.Core;
using UI.Core.Communication.Events;
using UI.Core.EventMessenger;
using Jalterex.Functional;
using Jalterex.WPF.Base;

namespace FMB.Configurator.FirmwareUpdate
{
    public class FirmwareUpdateViewModel : ViewModel
    {
        #region Dependencies
        readonly ICommunication _commandExecutor;
        readonly string _firmwareFileName;
        #endregion Dependencies
        /// <summary>
        /// Only the End and Error states set this to true; the countdown started on Rebooting reads
        /// it each second to stop early and to decide whether to report a timeout.
        /// </summary>
        bool _completed = false;
        /// <summary>
        /// Its token goes to the update command; it is replaced only when missing or already
        /// cancelled.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        FirmwareUpdateModel _firmwareUpdateModel;
        public FirmwareUpdateModel FirmwareUpdateModel
        {
            get { return _firmwareUpdateModel; }
            set { SetProperty(ref _firmwareUpdateModel, value, "FirmwareUpdateModel"); }
        }

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event EventHandler OnSuccess = (s, e) => { };

        public event EventHandler OnFailure = (s, e) => { };

        public FirmwareUpdateViewModel(ICommunication commandExecutor, string firmwareFileName)
        {
            _commandExecutor = commandExecutor;
            _firmwareFileName = firmwareFileName;

            FirmwareUpdateModel = new FirmwareUpdateModel();
        }

        /// <summary>
        /// Every state sets all four visibility flags, so the view shows only the latest state.
        /// PortName is copied before the switch, so it changes for each state, Error included.
        /// </summary>
        public void OnFirmwareUpdatedEvent(FirmwareUpdatedEventArgs args)
        {
            FirmwareUpdateModel.PortName = args.PortName;
            switch (args.FirmwareUpdateState)
            {
                case FirmwareUpdateState.Initializing:
                    _completed = false;
                    FirmwareUpdateModel.ShowPercentege = false;
                    FirmwareUpdateModel.ShowWait = false;
                    FirmwareUpdateModel.ShowTimer = false;
                    FirmwareUpdateModel.IsError = false;
                    FirmwareUpdateModel.Message = "Initallizing transmittion";
                    break;
                case FirmwareUpdateState.UartMode:
                    _completed = false;
                    FirmwareUpdateModel.ShowPercentege = false;
                    FirmwareUpdateModel.ShowWait = false;
                    FirmwareUpdateModel.ShowTimer = false;
                    FirmwareUpdateModel.IsError = false;
                    FirmwareUpdateModel.Message = "Booting in UART mode";
                    break;
                case FirmwareUpdateState.TransmittionStart:
                    _completed = false;
                    FirmwareUpdateModel.ShowPercentege = true;
                    FirmwareUpdateModel.ShowWait = false;
                    FirmwareUpdateModel.ShowTimer = false;
                    FirmwareUpdateModel.IsError = false;
                    FirmwareUpdateModel.Message = "Transmittion started";
                    break;
                case FirmwareUpdateState.Transmiting:
                    _completed = false;
                    FirmwareUpdateModel.Message = "Transmitting.";
                    FirmwareUpdateModel.ShowPercentege = true;
                    FirmwareUpdateModel.ShowWait = false;
                    FirmwareUpdateModel.ShowTimer = false;
                    FirmwareUpdateModel.IsError = false;
                    // Transmited is copied as is, with no scaling here.
                    FirmwareUpdateModel.Percentage = args.Transmited;
                    break;
                case FirmwareUpdateState.TransmittionEnd:
                    _completed = false;
                    FirmwareUpdateModel.ShowPercentege = false;
                    FirmwareUpdateModel.ShowWait = false;
                    FirmwareUpdateModel.ShowTimer = false;
                    FirmwareUpdateModel.IsError = false;
                    FirmwareUpdateModel.Message = "Transmittion completed.";
                    break;
                case FirmwareUpdateState.Rebooting:
                    _completed = false;
                    FirmwareUpdateModel.ShowPercentege = false;
                    FirmwareUpdateModel.ShowWait = true;
                    FirmwareUpdateModel.ShowTimer = true;
                    FirmwareUpdateModel.IsError = false;
                    FirmwareUpdateModel.Message = string.Empty;
                    // The countdown task is not awaited, so this handler returns at once while the
                    // countdown keeps running.
                    TimeOut();
                    break;
                case FirmwareUpdateState.End:
                    // A running countdown stops on its next tick and skips the timeout error.
                    _completed = true;
                    FirmwareUpdateModel.ShowPercentege = false;
                    FirmwareUpdateModel.ShowWait = false;
                    FirmwareUpdateModel.ShowTimer = false;
                    FirmwareUpdateModel.IsError = false;
                    FirmwareUpdateModel.Message = "Firmware successfuly written. Reconnecting.";
                    OnSuccess(this, EventArgs.Empty);
                    break;
                case FirmwareUpdateState.Error:
                    // An error also counts as complete, so the countdown does not overwrite this
                    // error text.
                    _completed = true;
                    FirmwareUpdateModel.ShowPercentege = false;
                    FirmwareUpdateModel.ShowWait = false;
                    FirmwareUpdateModel.ShowTimer = false;
                    FirmwareUpdateModel.IsError = true;
                    FirmwareUpdateModel.Message = args.Error;
                    break;
            }
        }

        /// <summary>
        /// Counts down from 2:00 one second at a time and writes the rest as mm:ss. After the first
        /// tick the timer reads 01:59, and after 120 ticks it reads 00:00. If _completed is still
        /// false at that point, it switches the model to the error state.
        /// </summary>
        async Task TimeOut()
        {
            var timeSpan = TimeSpan.FromMinutes(2);

            // The flag is checked once per second, so completion is seen up to one second late.
            while (timeSpan.TotalSeconds > 0 && !_completed)
            {
                await TaskEx.Delay(1000);
                timeSpan = timeSpan.Subtract(TimeSpan.FromSeconds(1));
                FirmwareUpdateModel.Timer = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            }

            // This is checked again because the loop may have ended through completion, and in
            // that case End or Error has already set the model.
            if (!_completed)
            {
                FirmwareUpdateModel.ShowPercentege = false;
                FirmwareUpdateModel.ShowWait = false;
                FirmwareUpdateModel.ShowTimer = false;
                FirmwareUpdateModel.IsError = true;
                FirmwareUpdateModel.Message = string.Format("Application failed to detect device after flashing." +
                                                            "{0}1. Reboot device." +
                                                            "{0}2. Restart application." +
                                                            "{0}3. Connect to device." + 
                                                            "{0}If devices firmware version did not changed, try to flash new firmware again. On continues failures ask your support manager.", Environment.NewLine);
            }
        }

        /// <summary>
        /// Handles OnChangedInit event
        /// </summary>
        public override async void OnChangedInit()
        {
            if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource = new CancellationTokenSource();
            }
            // The subscription is made before the command starts, so messages sent from the first
            // step reach OnFirmwareUpdatedEvent.
            Messenger.Instance.Subscribe<FirmwareUpdatedEventArgs>(GetType(), OnFirmwareUpdatedEvent);
            // Only a failed result is handled here, because success is reported through the End
            // message.
            await _commandExecutor.OnUpdateFirmwareAsyncCommand(new FileInfo(_firmwareFileName), _cancellationTokenSource.Token)
                .OnFailure(f => OnFailureLlCommunication(f));
        }

        /// <summary>
        /// Handles OnChangeCleanup event
        /// </summary>
        public override void OnChangeCleanup()
        {
            // Uses the same GetType() key as the subscribe in OnChangedInit.
            Messenger.Instance.UnSubscribe<FirmwareUpdatedEventArgs>(GetType());
        }

        void OnFailureLlCommunication(Result result)
        {
            // The sender is null, unlike OnSuccess, which passes this.
            OnFailure(null, new EventArgs());
            Messenger.Instance.Send(NotificationEventArgs.Failure(result.Error));
        }
    }
}
