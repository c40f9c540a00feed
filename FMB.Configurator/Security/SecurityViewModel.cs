/*
 * Drives the security page of a device configurator: PIN operations for two SIM slots and a
 * keyword, all sent through the injected IDeviceInfo. The constructor builds the three models and
 * seven commands. The PIN can-execute checks read whichever SIM model is flagged Active, and only
 * the background poll sets that flag. OnChangedInit starts InfiniteScan, which refreshes SIM
 * status, the active SIM and keyword state every five seconds until OnChangeCleanup cancels its
 * token. PIN commands share SimPinOperation, while keyword commands copy the device reply into
 * KeywordModel.
 */
namespace FMB.Configurator.Security
{
    using System;
    using System.ComponentModel;
    using Jalterex.Functional;
    using log4net;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using UI.Core;
    using UI.Core.Communication;
    using UI.Core.Helpers;
    using Jalterex.WPF.Base;

    /// <summary>
    /// Relies on the base ViewModel calling OnChangedInit when the page becomes current and
    /// OnChangeCleanup when it is left.
    /// </summary>
    public class SecurityViewModel : ViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Owned by OnChangedInit and OnChangeCleanup. A new source is created only when none
        /// exists or the last one was cancelled, so repeated init calls while a scan runs do not
        /// start a second scan.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private SimPinModel _sim1Model;
        private SimPinModel _sim2Model;
        private KeywordModel _keywordModel;

        /// <summary>
        /// Every device call in this class goes through this object, which is assigned once in the
        /// constructor.
        /// </summary>
        public IDeviceInfo CommandExecutor { get; private set; }

        public SecurityViewModel(IDeviceInfo commandExecutor)
        {
            CommandExecutor = commandExecutor;

            Sim1Model = new SimPinModel(1);
            Sim2Model = new SimPinModel(2);
            KeywordModel = new KeywordModel();

            // In a designer, sample values fill the models so the layout shows an active SIM 1
            // with an error banner and keyword support. At runtime this branch is skipped.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                Sim1Model.SimStatus = SimStatus.Working;
                Sim1Model.EnterPin = "rrrr";
                Sim1Model.EnablePin = "5555";
                Sim1Model.Active = true;
                Sim1Model.ShowError = true;
                Sim1Model.Message = "Error";
                Sim1Model.RetryLeft = 2;
                Sim2Model.Active = false;
                KeywordModel.KeywordSupported = true;
            }

            // PIN commands take the SIM number as a string parameter and keyword commands take
            // none. RemoveKeywordAsyncCommand has no can-execute check, so it is always enabled.
            EnterPinAsyncCommand = new AsyncCommand<string>(OnEnterPinAsyncCommand, EnterPinCanExecute);
            EnablePinProtectionAsyncCommand = new AsyncCommand<string>(OnEnablePinProtectionAsyncCommand, EnablePinCanExecute);
            DisablePinProtectionAsyncCommand = new AsyncCommand<string>(OnDisablePinProtectionAsyncCommand, DisablePinCanExecute);
            ChangePinAsyncCommand = new AsyncCommand<string>(OnChangePinAsyncCommand, ChangePinCanExecute);
            SetKeywordAsyncCommand = new AsyncCommand(OnSetKeywordAsyncCommand, () => KeywordModel.SetKeywordValid);
            RemoveKeywordAsyncCommand = new AsyncCommand(OnRemoveKeywordAsyncCommand);
            ChangeKeywordAsyncCommand = new AsyncCommand(OnChangeKeywordAsyncCommand, () => KeywordModel.ChangeNewKeywordValid && KeywordModel.ChangeOldKeywordValid);
        }

        /// <summary>
        /// Looks only at the active SIM, and Sim1Model wins if both are flagged Active. With
        /// neither active, as before the first successful poll, the command is disabled. It also
        /// needs a typed PIN and RetryLeft above 1: with 2 retries left it is enabled, with 1 left
        /// it is not.
        /// </summary>
        private bool EnterPinCanExecute()
        {
            SimPinModel currentActiveSim = null;
            if (Sim1Model.Active)
            {
                currentActiveSim = Sim1Model;
            }
            else if (Sim2Model.Active)
            {
                currentActiveSim = Sim2Model;
            }
            else
            {
                return false;
            }

            return !String.IsNullOrEmpty(currentActiveSim.EnterPin) && currentActiveSim.RetryLeft > 1;
        }

        /// <summary>
        /// Same active-SIM and retry rule as EnterPinCanExecute, but it requires the EnablePin
        /// field.
        /// </summary>
        private bool EnablePinCanExecute()
        {
            SimPinModel currentActiveSim = null;
            if (Sim1Model.Active)
            {
                currentActiveSim = Sim1Model;
            }
            else if (Sim2Model.Active)
            {
                currentActiveSim = Sim2Model;
            }
            else
            {
                return false;
            }

            return !String.IsNullOrEmpty(currentActiveSim.EnablePin) && currentActiveSim.RetryLeft > 1;
        }

        /// <summary>
        /// Same active-SIM and retry rule, but it requires the DisablePin field.
        /// </summary>
        private bool DisablePinCanExecute()
        {
            SimPinModel currentActiveSim = null;
            if (Sim1Model.Active)
            {
                currentActiveSim = Sim1Model;
            }
            else if (Sim2Model.Active)
            {
                currentActiveSim = Sim2Model;
            }
            else
            {
                return false;
            }

            return !String.IsNullOrEmpty(currentActiveSim.DisablePin) && currentActiveSim.RetryLeft > 1;
        }

        /// <summary>
        /// Both change fields must be filled, plus the usual active-SIM and RetryLeft above 1 rule.
        /// </summary>
        private bool ChangePinCanExecute()
        {
            SimPinModel currentActiveSim = null;
            if (Sim1Model.Active)
            {
                currentActiveSim = Sim1Model;
            }
            else if (Sim2Model.Active)
            {
                currentActiveSim = Sim2Model;
            }
            else
            {
                return false;
            }

            return !String.IsNullOrEmpty(currentActiveSim.ChangePin1) && !String.IsNullOrEmpty(currentActiveSim.ChangePin2) && currentActiveSim.RetryLeft > 1;
        }

        /// <summary>
        /// There are two levels of failure. A reply with ResultSuccess false shows "Failed to
        /// change keyword" but still copies the lock state and clears both inputs. A failed call
        /// shows "Unknown error" and leaves the inputs and state untouched, so the user can retry
        /// without retyping.
        /// </summary>
        private async Task OnChangeKeywordAsyncCommand(CancellationToken cancellationToken)
        {
            KeywordModel.Reset();
            await CommandExecutor.ChangeKeyword(KeywordModel.ChangeOldKeyword, KeywordModel.ChangeNewKeyword, cancellationToken)
                .OnSuccess(info =>
                {
                    if (info.ResultSuccess)
                    {
                        KeywordModel.ShowSuccess = true;
                        KeywordModel.Message = "Keyword changed";
                    }
                    else
                    {
                        KeywordModel.ShowError = true;
                        KeywordModel.Message = "Failed to change keyword";
                    }

                    KeywordModel.IsAuthorized = info.IsAuthorized;
                    KeywordModel.IsLocked = info.IsLocked;
                    KeywordModel.IsSecured = info.IsSecured;
                    KeywordModel.RetryLeft = info.RetryLeft;

                    KeywordModel.ChangeOldKeyword = String.Empty;
                    KeywordModel.ChangeNewKeyword = String.Empty;
                })
                .OnFailure(() => {
                    KeywordModel.ShowError = true;
                    KeywordModel.Message = "Unknown error";
                });
        }

        /// <summary>
        /// Follows the same reply handling as the change handler, but it has no inputs to clear.
        /// </summary>
        private async Task OnRemoveKeywordAsyncCommand(CancellationToken cancellationToken)
        {
            KeywordModel.Reset();
            await CommandExecutor.RemoveKeyword(cancellationToken)
                .OnSuccess(info =>
                {
                    if (info.ResultSuccess)
                    {
                        KeywordModel.ShowSuccess = true;
                        KeywordModel.Message = "Keyword removed";
                    }
                    else
                    {
                        KeywordModel.ShowError = true;
                        KeywordModel.Message = "Failed to remove keyword";
                    }

                    KeywordModel.IsAuthorized = info.IsAuthorized;
                    KeywordModel.IsLocked = info.IsLocked;
                    KeywordModel.IsSecured = info.IsSecured;
                    KeywordModel.RetryLeft = info.RetryLeft;
                })
                .OnFailure(() =>
                {
                    KeywordModel.ShowError = true;
                    KeywordModel.Message = "Unknown error";
                });
        }

        /// <summary>
        /// Sends both the keyword and its repeat to the device. Both inputs are emptied after any
        /// reply, whether ResultSuccess is true or false, but not after a failed call.
        /// </summary>
        private async Task OnSetKeywordAsyncCommand(CancellationToken cancellationToken)
        {
            KeywordModel.Reset();
            await CommandExecutor.SetKeyword(KeywordModel.SetKeywordText, KeywordModel.SetKeywordTextRepeat, cancellationToken)
                .OnSuccess(info =>
                {
                    if (info.ResultSuccess)
                    {
                        KeywordModel.ShowSuccess = true;
                        KeywordModel.Message = "Keyword set";
                    }
                    else
                    {
                        KeywordModel.ShowError = true;
                        KeywordModel.Message = "Failed to set keyword";
                    }

                    KeywordModel.IsAuthorized = info.IsAuthorized;
                    KeywordModel.IsLocked = info.IsLocked;
                    KeywordModel.IsSecured = info.IsSecured;
                    KeywordModel.RetryLeft = info.RetryLeft;
                    KeywordModel.SetKeywordText = String.Empty;
                    KeywordModel.SetKeywordTextRepeat = String.Empty;
                })
                .OnFailure(() =>
                {
                    KeywordModel.ShowError = true;
                    KeywordModel.Message = "Unknown error";
                });
        }

        /// <summary>
        /// Any sim value other than "1" selects Sim2Model. A change sends ChangePin1 as the current
        /// PIN and ChangePin2 as the new one under operation code "2".
        /// </summary>
        private async Task OnChangePinAsyncCommand(string sim, CancellationToken token)
        {
            var model = sim == "1" ? Sim1Model : Sim2Model;
            await SimPinOperation(model, "2", model.ChangePin1, model.ChangePin2, token);
        }

        /// <summary>
        /// Disabling sends only the current PIN, under operation code "0".
        /// </summary>
        private async Task OnDisablePinProtectionAsyncCommand(string sim, CancellationToken token)
        {
            var model = sim == "1" ? Sim1Model : Sim2Model;
            await SimPinOperation(model, "0", model.DisablePin, null, token);
        }

        /// <summary>
        /// Enabling sends only the current PIN, under operation code "1".
        /// </summary>
        private async Task OnEnablePinProtectionAsyncCommand(string sim, CancellationToken token)
        {
            var model = sim == "1" ? Sim1Model : Sim2Model;
            await SimPinOperation(model, "1", model.EnablePin, null, token);
        }

        /// <summary>
        /// After the PIN is sent, the status is polled every 100 ms for at most 150 rounds, about
        /// 15 seconds plus call time, until the chosen slot leaves Entering or Init. The slot
        /// status comes from the slot named by sim, while RetryLeft and SimLockEnabled come from
        /// the active-SIM fields.
        /// </summary>
        private async Task OnEnterPinAsyncCommand(string sim, CancellationToken token)
        {
            var model = sim == "1" ? Sim1Model : Sim2Model;
            Result result = await SimPinOperation(model, "3", model.EnterPin, null, token);
            // Returns early if the operation call or the follow-up device read failed. A reply
            // with Success false is not a failure here, so polling still runs.
            if (result.IsFailure)
            {
                return;
            }

            for (int i = 0; i < 150; i++)
            {
                await TaskEx.Delay(100, token);

                Result<DeviceInfo> deviceInfo = await CommandExecutor.OnGetDeviceInfo(token);
                // A failed read is skipped and still uses up one of the 150 rounds.
                if (deviceInfo.IsFailure)
                {
                    continue;
                }

                // Absent is only an initial value, because both branches overwrite it.
                SimStatus status = SimStatus.Absent;

                if (sim == "1")
                {
                    status = (SimStatus)deviceInfo.Value.Sim1Status;
                }
                else
                {
                    status = (SimStatus)deviceInfo.Value.Sim2Status;
                }

                model.SimStatus = status;
                model.SimLockEnabled = deviceInfo.Value.ActiveSimLockEnabled;
                model.RetryLeft = deviceInfo.Value.ActiveSimRetryLeft;
                // Any status other than Entering or Init ends the wait. The model already holds
                // that status at this point.
                if (status != SimStatus.Entering && status != SimStatus.Init)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Shared by all four PIN commands. The banner is cleared first. The reply's Result text
        /// becomes the message and Success picks the success or error banner, while a failed call
        /// shows "Internal error" and is returned as is. Otherwise all five PIN inputs are emptied,
        /// not just those used, and device info is read again. The returned Result comes from that
        /// read, so a failed refresh reports failure to the caller even though the operation went
        /// through.
        /// </summary>
        private async Task<Result> SimPinOperation(SimPinModel model, string operationCode, string currentPin, string newPin, CancellationToken cancellationToken)
        {
            model.ShowError = false;
            model.ShowSuccess = false;
            model.Message = null;

            Result<SimOperationInfo> operationResult = await CommandExecutor.OnSimPinOperationAsyncCommand(operationCode, currentPin, newPin, cancellationToken)
                    .OnSuccess(info =>
                    {
                        model.Message = info.Result;
                        if (info.Success)
                        {
                            model.ShowSuccess = true;
                        }
                        else
                        {
                            model.ShowError = true;
                        }
                    })
                    .OnFailure(() =>
                    {
                        model.Message = "Internal error";
                        model.ShowError = true;
                    });

            if (operationResult.IsFailure)
            {
                return operationResult;
            }

            model.EnablePin = String.Empty;
            model.DisablePin = String.Empty;
            model.EnterPin = String.Empty;
            model.ChangePin1 = String.Empty;
            model.ChangePin2 = String.Empty;

            return await CommandExecutor.OnGetDeviceInfo(cancellationToken)
                .OnSuccess(deviceinfo =>
                {
                    // The status is taken from whichever slot the device reports as active, and it
                    // is written into the model that was passed in.
                    if (deviceinfo.ActiveSim == 1)
                    {
                        model.SimStatus = (SimStatus)deviceinfo.Sim1Status;
                    }
                    else
                    {
                        model.SimStatus = (SimStatus)deviceinfo.Sim2Status;
                    }

                    // RetryLeft here feeds the RetryLeft above 1 check in the can-execute methods.
                    model.RetryLeft = deviceinfo.ActiveSimRetryLeft;
                    model.SimLockEnabled = deviceinfo.ActiveSimLockEnabled;
                });
        }

        public SimPinModel Sim1Model
        {
            get
            {
                return _sim1Model;
            }
            set
            {
                SetProperty(ref _sim1Model, value, "Sim1Model");
            }
        }

        public SimPinModel Sim2Model
        {
            get
            {
                return _sim2Model;
            }
            set
            {
                SetProperty(ref _sim2Model, value, "Sim2Model");
            }
        }

        public KeywordModel KeywordModel
        {
            get
            {
                return _keywordModel;
            }
            set
            {
                SetProperty(ref _keywordModel, value, "KeywordModel");
            }
        }

        /// <summary>
        /// These commands are bound by the view and are set only in the constructor.
        /// </summary>
        public AsyncCommand<string> EnterPinAsyncCommand { get; private set; }

        public AsyncCommand<string> EnablePinProtectionAsyncCommand { get; private set; }

        public AsyncCommand<string> DisablePinProtectionAsyncCommand { get; private set; }

        public AsyncCommand<string> ChangePinAsyncCommand { get; private set; }

        public AsyncCommand SetKeywordAsyncCommand { get; private set; }

        public AsyncCommand RemoveKeywordAsyncCommand { get; private set; }

        public AsyncCommand ChangeKeywordAsyncCommand { get; private set; }

        /// <summary>
        /// Called when the page is shown. It clears both SIM banners but leaves the keyword banner.
        /// A scan starts only when there is no token source yet or the previous one was cancelled.
        /// </summary>
        public override void OnChangedInit()
        {
            Sim1Model.ShowError = false;
            Sim1Model.ShowSuccess = false;
            Sim1Model.Message = null;
            Sim2Model.ShowError = false;
            Sim2Model.ShowSuccess = false;
            Sim2Model.Message = null;

            if (_cancellationTokenSource == null || (_cancellationTokenSource != null && _cancellationTokenSource.IsCancellationRequested))
            {
                _cancellationTokenSource = new CancellationTokenSource();
                InfiniteScan(_cancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Cancelling stops InfiniteScan at its next delay or loop check. It also lets the next
        /// OnChangedInit create a fresh source.
        /// </summary>
        public override void OnChangeCleanup()
        {
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Started by OnChangedInit and runs until its token is cancelled. A failed device read
        /// waits 30 seconds before retrying. A successful read updates both slot statuses, marks
        /// only the reported SIM as Active, copies its retries and lock flag, refreshes the keyword
        /// state when supported, and then waits 5 seconds.
        /// </summary>
        private async Task InfiniteScan(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                Result<DeviceInfo> result = await CommandExecutor.OnGetDeviceInfo(cancellationToken);
                if (result.IsFailure)
                {
                    try
                    {
                        // If the delay throws, for example once the token is cancelled, the error
                        // is logged and the loop ends.
                        await TaskEx.Delay(30 * 1000, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Security error.", ex);
                        break;
                    }
                    continue;
                }

                Sim1Model.SimStatus = (SimStatus)result.Value.Sim1Status;
                Sim2Model.SimStatus = (SimStatus)result.Value.Sim2Status;

                // ActiveSim equal to 1 selects Sim1Model, and any other value selects Sim2Model.
                // The other model is cleared first so that at most one is Active, which the
                // can-execute checks rely on.
                var sim = result.Value.ActiveSim == 1 ? Sim1Model : Sim2Model;
                (sim == Sim1Model ? Sim2Model : Sim1Model).Active = false;
                sim.Active = true;
                sim.RetryLeft = result.Value.ActiveSimRetryLeft;
                sim.SimLockEnabled = result.Value.ActiveSimLockEnabled;

                // Keyword commands and fields follow this flag on every successful poll.
                KeywordModel.KeywordSupported = result.Value.KeywordSupported;

                // A failed keyword status read is ignored, and the previous values stay until the
                // next round.
                if (KeywordModel.KeywordSupported)
                {
                    await CommandExecutor.GetKeywordStatus(cancellationToken).OnSuccess(keywordInfo =>
                    {
                        KeywordModel.IsAuthorized = keywordInfo.IsAuthorized;
                        KeywordModel.IsLocked = keywordInfo.IsLocked;
                        KeywordModel.IsSecured = keywordInfo.IsSecured;
                        KeywordModel.RetryLeft = keywordInfo.RetryLeft;
                    });
                }

                try
                {
                    // The delay sits inside try so that cancellation during the wait ends the loop
                    // instead of escaping the method.
                    await TaskEx.Delay(5 * 1000, cancellationToken);
                }
                catch (Exception ex)
                {
                    Log.Error("Security error.", ex);
                    break;
                }
            }
        }
    }
}
