/*
 * Drives the start wizard, where the user picks a connected device or an offline configuration.
 * Port messages keep the device list current, behind an offline entry added at construction.
 * Picking a device connects through the command executor, handling lock and keyword prompts, then
 * selects the matching configuration and raises the online event. Picking the offline entry shows
 * configurations grouped by hardware version, each list headed by a back entry. Prompts reach the
 * view through OnNotification and are awaited; the executor's ConnectedDevice marks the device in
 * use and is cleared on every disconnect made here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using FMB.Configurator.Events;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using UI.Core;
using UI.Core.Communication;
using UI.Core.Communication.Events;
using UI.Core.Config;
using UI.Core.Conventions;
using UI.Core.DiscoveringServices;
using UI.Core.EventMessenger;

namespace FMB.Configurator.ConfiguratorWizard
{
    public class ConfiguratorWizardViewModel : ViewModel
    {
        /// <summary>
        /// Imei of the offline entry; a picked device whose Imei lowercases to this opens the
        /// offline view instead of connecting.
        /// </summary>
        private const string Offline = "offline";
        /// <summary>
        /// Value of the back entries, used both as a group Type and as a Configuration HwVersion;
        /// any group or configuration carrying it is treated as back.
        /// </summary>
        private const string Home = "home";
        /// <summary>
        /// Error text for a user cancel; a selection failing with exactly this text gets no failure
        /// notification.
        /// </summary>
        private const string Cancelled = "Cancelled by the user";
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CommandExecutor _commandExecutor;
        private ConfiguratorWizardModel _configuratorWizardModel;
        private ConfiguratorWizardViewEnum _currentView;

        /// <summary>
        /// Events start with empty handlers, so they are raised without null checks.
        /// </summary>
        public event EventHandler<OnlineConfigurationSelectorEventArgs> OnOnlineConfigurationSelected = (s, a) => { };
        public event EventHandler<OfflineConfigurationSelectorEventArgs> OnOfflineConfigurationSelected = (s, a) => { };
        public event EventHandler<OnlineToOfflineConfigurationSelectorEventArgs> OnOnlineToOfflineConfigurationSelected = (s, a) => { };
        public event NotificationEventHandler OnNotification = (s, a) => { };

        public ConfiguratorWizardModel ConfiguratorWizardModel
        {
            get { return _configuratorWizardModel; }
            set { SetProperty(ref _configuratorWizardModel, value); }
        }

        public ConfiguratorWizardViewEnum CurrentView
        {
            get { return _currentView; }
            set { SetProperty(ref _currentView, value); }
        }

        /// <summary>Picks a device of the home view (the "offline" entry opens the offline view).</summary>
        public AsyncCommand<ConnectedDevice> SelectDeviceAsyncCommand { get; private set; }

        /// <summary>Picks a device model of the offline view (the "home" entry returns home).</summary>
        public RelayCommand<OfflineConfigurationGroup> SelectOfflineGroupCommand { get; private set; }

        /// <summary>Picks a configuration of the device model (the "home" entry returns to the offline view).</summary>
        public RelayCommand<Configuration> SelectOfflineConfigurationCommand { get; private set; }

        public ConfiguratorWizardViewModel(CommandExecutor commandExecutor)
        {
            _commandExecutor = commandExecutor;
            ConfiguratorWizardModel = new ConfiguratorWizardModel();
            // The offline entry is listed before any device is discovered, so offline work needs
            // no hardware.
            ConfiguratorWizardModel.ConnectedDevices.Add(new ConnectedDevice { Imei = Offline });
            SelectDeviceAsyncCommand = new AsyncCommand<ConnectedDevice>(OnSelectDeviceAsyncCommand);
            SelectOfflineGroupCommand = new RelayCommand<OfflineConfigurationGroup>(OnSelectOfflineGroupCommand);
            SelectOfflineConfigurationCommand = new RelayCommand<Configuration>(OnSelectOfflineConfigurationCommand);

            Messenger.Instance.Subscribe<PortChangedEventArgs>(GetType(), OnPortChanged);
            // The refresh indicator follows discovery: it is shown while the state is Running and
            // hidden for any other state.
            Messenger.Instance.Subscribe<DiscoveringEventArgs>(GetType(), args => ConfiguratorWizardModel.ShowRefreshProgress = args.DiscoveringState == DiscoveringState.Running);
            Messenger.Instance.Subscribe<ConfigurationDisconnectedEventArgs>(GetType(), OnConfigurationDisconnected);
        }

        /// <summary>The wizard is shown: the discovering services look for devices (and keep looking, so a device unplugged while online is noticed).</summary>
        public override void OnChangedInit()
        {
            Messenger.Instance.Send(new DiscoveringServiceStateEventArgs(DiscoveringServiceState.Run));
        }

        /// <summary>A discovering service found a port (the device on it becomes an entry) or lost one (its entry goes).</summary>
        private async void OnPortChanged(PortChangedEventArgs args)
        {
            if (args.State == PortState.Removed)
            {
                // ToList copies the matches first, so entries can be removed from the collection
                // while looping.
                foreach (var device in ConfiguratorWizardModel.ConnectedDevices.Where(device => device.Port == args.PortName).ToList())
                {
                    ConfiguratorWizardModel.ConnectedDevices.Remove(device);
                }
                // The entry leaves the list before the in-use check, so it is gone even if the
                // user then continues offline.
                await OnConnectedPortRemoved(args.PortName);
                return;
            }

            // Any state other than Removed is treated as a new port and queried for device info.
            var deviceInfo = await _commandExecutor.OnGetDeviceInfoFromPort(args.PortName, args.ConnectionType, CancellationToken.None);
            if (deviceInfo.IsFailure)
            {
                Log.WarnFormat("No device on {0}: {1}", args.PortName, deviceInfo.Error);
                // The bad port is reported through the messenger and no entry is added.
                Messenger.Instance.Send(new InvalidPortEventArgs(args.PortName));
                return;
            }

            // An unsupported configuration version does not hide the device: it is listed with a
            // null supported configuration.
            var supportedConfiguration = ConfigurationProvider.Instance.GetSupportedConfigurationVersion(deviceInfo.Value.ConfigurationVersion, deviceInfo.Value.HwVersion);
            ConfiguratorWizardModel.ConnectedDevices.Add(ConnectedDevice.Create(args.PortName, args.ConnectionType, deviceInfo.Value,
                supportedConfiguration.IsSuccess ? supportedConfiguration.Value : null));
        }

        /// <summary>The device in use is unplugged: the user keeps its configuration offline or returns to the wizard.</summary>
        private async Task OnConnectedPortRemoved(string portName)
        {
            var connectedDevice = _commandExecutor.ConnectedDevice;
            // Only a connected device on the lost port matters; losing another port, or a device
            // that is not connected, changes nothing else.
            if (connectedDevice == null || !connectedDevice.Connected || connectedDevice.Port != portName)
            {
                return;
            }

            // Disconnecting before the prompt leaves the executor with no device, whichever answer
            // the user gives.
            await DisconnectAsync(CancellationToken.None);
            // Yes moves the provider's current configuration offline, raising nothing if Provide
            // fails; no raises the online event with a null device.
            OnNotification(this, NotificationEventArgs.Disconnect("Device disconnected. Continue offline?",
                x => ConfigurationProvider.Instance.Provide()
                    .OnSuccess(configuration => OnOnlineToOfflineConfigurationSelected(this, new OnlineToOfflineConfigurationSelectorEventArgs(configuration))),
                () => OnOnlineConfigurationSelected(this, new OnlineConfigurationSelectorEventArgs(null))));
        }

        private async void OnConfigurationDisconnected(ConfigurationDisconnectedEventArgs args)
        {
            // Online: disconnect first, then report a null device; offline only reports a null
            // selection; other types are ignored.
            if (args.ConfigurationType == ConfigurationType.Online)
            {
                await DisconnectAsync(CancellationToken.None);
                OnOnlineConfigurationSelected(this, new OnlineConfigurationSelectorEventArgs(null));
            }
            else if (args.ConfigurationType == ConfigurationType.Offline)
            {
                OnOfflineConfigurationSelected(this, new OfflineConfigurationSelectorEventArgs(null));
            }
        }

        private async Task OnSelectDeviceAsyncCommand(ConnectedDevice connectedDevice, CancellationToken cancellationToken)
        {
            if (connectedDevice.Imei.ToLower() == Offline)
            {
                // Groups follow the order in which each hardware version first appears among the
                // provider's configurations, after the back group; e.g. versions A, B, A give
                // back, A (two), B (one).
                ConfiguratorWizardModel.OfflineConfigurations = new[] { new OfflineConfigurationGroup { Type = Home } }
                    .Concat(ConfigurationProvider.Instance.Configurations.GroupBy(configuration => configuration.HwVersion)
                        .Select(group => new OfflineConfigurationGroup { Type = group.Key, OfflineCollection = new ObservableCollection<Configuration>(group) }))
                    .ToList();
                CurrentView = ConfiguratorWizardViewEnum.Offline;
                return;
            }

            // The executor holds the device from before connecting; any later failure goes through
            // DisconnectAsync, which clears it again.
            _commandExecutor.ConnectedDevice = connectedDevice;
            var connect = await ConnectAsync(connectedDevice, cancellationToken);
            // A connect failure is carried into selected, so a single check covers both connecting
            // and configuration selection failing.
            var selected = connect.IsSuccess
                ? ConfigurationProvider.Instance.SetCurrentConfigurationByVersion(connectedDevice.SupportedVersion, connectedDevice.HwVersion)
                : Result.Fail(connect.Error);
            if (selected.IsFailure)
            {
                // Disconnect runs for every failure, including a cancelled or wrong keyword after
                // the port was opened.
                await DisconnectAsync(cancellationToken);
                if (selected.Error != Cancelled)
                {
                    OnNotification(this, NotificationEventArgs.Failure(string.Format("Failed to connect to {0}: {1}", connectedDevice.Port, selected.Error)));
                }
                return;
            }

            OnOnlineConfigurationSelected(this, new OnlineConfigurationSelectorEventArgs(connectedDevice));
        }

        /// <summary>Connects to the picked device: a locked device is first unlocked with the code the user enters, and a protected one asks for its keyword until it is right.</summary>
        private async Task<Result> ConnectAsync(ConnectedDevice connectedDevice, CancellationToken cancellationToken)
        {
            // Stays null for devices without keyword support, which skips both the lock check and
            // the keyword loop.
            KeywordInfo keyword = null;
            if (connectedDevice.KeywordSupported)
            {
                var status = await _commandExecutor.GetKeywordStatus(connectedDevice.Port, true, cancellationToken);
                if (status.IsSuccess && status.Value.IsLocked)
                {
                    // The unlock result replaces the status, so a failed or cancelled unlock
                    // returns below and a successful one becomes the keyword state.
                    status = await UnlockAsync(connectedDevice.Port, cancellationToken);
                }
                if (status.IsFailure)
                {
                    return status;
                }
                keyword = status.Value;
            }

            var connect = await _commandExecutor.OnConnectAsyncCommand(cancellationToken);
            var message = "The configuration is protected by a keyword. Enter the keyword:";
            // Loops until the keyword is authorized; a failed connect, no keyword, or an unsecured
            // device skips it. Each wrong entry updates the prompt, e.g. RetryLeft 2 gives "Wrong
            // keyword, 2 retries left".
            while (connect.IsSuccess && keyword != null && keyword.IsSecured && !keyword.IsAuthorized)
            {
                var answer = await Ask(NotificationEventArgs.Keyword, message);
                // An empty answer is still sent; only a dismissed prompt cancels. A device that
                // locks on this entry ends the loop with an error.
                var entered = answer == null ? Result.Fail<KeywordInfo>(Cancelled)
                    : (await _commandExecutor.EnterKeyword(answer, cancellationToken)).Ensure(info => !info.IsLocked, "The device is locked: pick it again to unlock it");
                if (entered.IsFailure)
                {
                    // The open connection is left to the caller, whose failure branch disconnects.
                    return entered;
                }
                keyword = entered.Value;
                message = string.Format("Wrong keyword, {0} retries left. Enter the keyword:", keyword.RetryLeft);
            }

            return connect;
        }

        /// <summary>Asks the user for the code that lifts the device's lock and sends it; the port the unlock code was read on is closed again.</summary>
        private async Task<Result<KeywordInfo>> UnlockAsync(string port, CancellationToken cancellationToken)
        {
            var code = await _commandExecutor.OnGetUnlockCode(port, cancellationToken);
            // The prompt is skipped when reading the request code failed.
            var answer = code.IsSuccess ? await Ask(NotificationEventArgs.Unlock, string.Format("The device is locked after wrong keywords. Unlock code request: {0}. Enter the unlock code:", code.Value)) : null;
            // An unlock reply without ResultSuccess counts as a wrong code.
            var unlocked = code.IsFailure ? Result.Fail<KeywordInfo>(code.Error)
                : answer == null ? Result.Fail<KeywordInfo>(Cancelled)
                : (await _commandExecutor.UnlockDevice(answer, cancellationToken)).Ensure(info => info.ResultSuccess, "Wrong unlock code");
            // Runs for every outcome, including a failed code read or a cancel.
            await _commandExecutor.OnDisconnectAsyncCommand(cancellationToken);
            return unlocked;
        }

        /// <summary>Shows a prompt and waits for the user's answer (null: cancelled).</summary>
        private Task<string> Ask(Func<string, Action<string>, Action, NotificationEventArgs> prompt, string message)
        {
            var answer = new TaskCompletionSource<string>();
            // TrySetResult lets only the first callback count; a null text from the confirm path
            // becomes empty, so null means cancel only.
            OnNotification(this, prompt(message, text => answer.TrySetResult(text ?? string.Empty), () => answer.TrySetResult(null)));
            return answer.Task;
        }

        /// <summary>Disconnects the device in use; the executor then holds no device, so nothing offline writes or compares its keyword.</summary>
        private async Task DisconnectAsync(CancellationToken cancellationToken)
        {
            await _commandExecutor.OnDisconnectAsyncCommand(cancellationToken);
            _commandExecutor.ConnectedDevice = null;
        }

        private void OnSelectOfflineGroupCommand(OfflineConfigurationGroup group)
        {
            if (group.Type == Home)
            {
                CurrentView = ConfiguratorWizardViewEnum.Home;
                return;
            }

            // The group's list is headed by a back configuration whose HwVersion is the back
            // marker.
            ConfiguratorWizardModel.SelectedOfflineConfigurations = new List<Configuration> { new Configuration { HwVersion = Home } }
                .Concat(group.OfflineCollection).ToList();
            CurrentView = ConfiguratorWizardViewEnum.OfflineGroup;
        }

        private void OnSelectOfflineConfigurationCommand(Configuration configuration)
        {
            if (configuration.HwVersion == Home)
            {
                CurrentView = ConfiguratorWizardViewEnum.Offline;
                return;
            }

            // The offline event is raised only on a successful selection; a failure is silently
            // dropped.
            ConfigurationProvider.Instance.SetCurrentConfigurationByIdentity(configuration.Identity)
                .OnSuccess(selected => OnOfflineConfigurationSelected(this, new OfflineConfigurationSelectorEventArgs(selected)));
        }
    }
}
