/*
 * Drives ConfiguratorWizardViewModel through the shared Messenger against an FmbDevice attached to
 * a serial port name unique to each test. A test announces the port as arrived, waits for the
 * wizard to list it and then selects it. The wizard's notifications are queued and answered
 * through their callbacks, which walks the keyword, unlock, disconnect and offline flows. Until
 * polls a condition, PromptAsync takes the next queued prompt and checks its type, and Dispose
 * unsubscribes the wizard's three Messenger handlers. DiscoveringTests checks that repeated Run
 * messages start a single discovering loop.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using FMB.Configurator.ConfiguratorWizard;
using FMB.Configurator.Events;
using SerialPortWrapper;
using SerialPortWrapper.Links.SerialPortLink;
using UI.Core;
using UI.Core.Communication;
using UI.Core.Communication.Events;
using UI.Core.Config;
using UI.Core.Conventions;
using UI.Core.DiscoveringServices;
using UI.Core.EventMessenger;
using Xunit;

namespace FMB.Configurator.Tests
{
    // The discovering services reach the wizard through the one Messenger: tests that use it run one after another.
    [Collection("Messenger")]
    public class WizardTests : IDisposable
    {
        private readonly FmbDevice _device = new FmbDevice();
        /// <summary>
        /// A fresh port name for each test keeps one test's link and device entry apart from
        /// another's.
        /// </summary>
        private readonly string _port = "COM-" + Guid.NewGuid().ToString("N");
        private readonly CommandExecutor _executor = new CommandExecutor();
        private readonly ConfiguratorWizardViewModel _wizard;
        /// <summary>
        /// A concurrent queue is used because the wizard can raise prompts from continuations on
        /// other threads while the test polls.
        /// </summary>
        private readonly ConcurrentQueue<NotificationEventArgs> _prompts = new ConcurrentQueue<NotificationEventArgs>();
        /// <summary>
        /// This holds the last online selection, and it stays null if the wizard never went online.
        /// </summary>
        private OnlineConfigurationSelectorEventArgs _online;

        public WizardTests()
        {
            // The port name is attached to this device's Open before the wizard exists, so any
            // later arrival of the name reaches this device.
            SerialPortLink.Attach(_port, _device.Open);
            _wizard = new ConfiguratorWizardViewModel(_executor);
            _wizard.OnNotification += (s, a) => _prompts.Enqueue(a);
            _wizard.OnOnlineConfigurationSelected += (s, a) => _online = a;
            // ConfigurationProvider.Instance is shared across tests, so the header is added only
            // once.
            if (!ConfigurationProvider.Instance.Configurations.Any(c => c.HwVersion == "FMB920"))
            {
                // the shipped description by its header (its controls load PresentationCore, absent under Mono)
                ConfigurationProvider.Instance.Configurations.Add(new Configuration { Version = "1.0.0", HwVersion = "FMB920", Title = "FMB920" });
            }
        }

        public void Dispose()
        {
            // Each of the three event types the wizard subscribes to is removed, so later tests'
            // messages do not reach this test's wizard.
            Messenger.Instance.UnSubscribe<PortChangedEventArgs>(typeof(ConfiguratorWizardViewModel));
            Messenger.Instance.UnSubscribe<DiscoveringEventArgs>(typeof(ConfiguratorWizardViewModel));
            Messenger.Instance.UnSubscribe<ConfigurationDisconnectedEventArgs>(typeof(ConfiguratorWizardViewModel));
        }

        private static async Task Until(Func<bool> condition)
        {
            // Polls up to 100 times with 20 ms between tries, about two seconds. The final assert
            // turns a timeout into a test failure.
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(20);
            }
            Assert.True(condition());
        }

        private async Task<NotificationEventArgs> PromptAsync(NotificationType type)
        {
            NotificationEventArgs prompt = null;
            // Once a prompt has been taken, the first check stops the condition from dequeuing
            // again, including on Until's final check. Without it, that check could swallow a
            // second prompt or reset prompt to null.
            await Until(() => prompt != null || _prompts.TryDequeue(out prompt));
            Assert.Equal(type, prompt.NotificationType);
            return prompt;
        }

        private async Task<ConnectedDevice> ArrivedAsync()
        {
            // The arrival is sent as a discovering service would send it, and the wizard reacts by
            // adding an entry for the port.
            Messenger.Instance.Send(new PortChangedEventArgs(_port, PortState.Arrived, ConnectionType.Serial));
            await Until(() => _wizard.ConfiguratorWizardModel.ConnectedDevices.Any(d => d.Port == _port));
            return _wizard.ConfiguratorWizardModel.ConnectedDevices.Single(d => d.Port == _port);
        }

        private async Task<ConnectedDevice> OnlineAsync()
        {
            var device = await ArrivedAsync();
            await _wizard.SelectDeviceAsyncCommand.ExecuteAsync(device);

            // An unprotected device goes online without any prompt.
            Assert.True(_prompts.IsEmpty);
            Assert.Same(device, _online.ConnectedDevice);
            return device;
        }

        [Fact]
        public async Task ArrivedPortBecomesTheDevicesEntryPickingItGoesOnlineAndDisconnectingReturns()
        {
            var device = await OnlineAsync();

            Assert.Equal(new object[] { "352093081234567", "FMB920", true }, new object[] { device.Imei, device.HwVersion, device.Connected });
            Assert.Equal("FMB920", ConfigurationProvider.Instance.Provide().Value.HwVersion);

            OnlineConfigurationSelectorEventArgs back = null;
            _wizard.OnOnlineConfigurationSelected += (s, a) => back = a;
            // A disconnect message makes the wizard raise another online selection, this time with
            // no device.
            Messenger.Instance.Send(new ConfigurationDisconnectedEventArgs(ConfigurationType.Online));
            await Until(() => back != null);
            Assert.Null(back.ConnectedDevice);
            Assert.False(device.Connected);
            Assert.Null(_executor.ConnectedDevice);
        }

        [Fact]
        public async Task RemovedPortDropsItsEntryAndTheDeviceInUseCanGoOffline()
        {
            var device = await OnlineAsync();
            OnlineToOfflineConfigurationSelectorEventArgs offline = null;
            _wizard.OnOnlineToOfflineConfigurationSelected += (s, a) => offline = a;

            // Removing the port of the device in use drops its entry, disconnects it and raises a
            // Disconnect prompt.
            Messenger.Instance.Send(new PortChangedEventArgs(_port, PortState.Removed, ConnectionType.Serial));

            var notification = await PromptAsync(NotificationType.Disconnect);
            Assert.DoesNotContain(device, _wizard.ConfiguratorWizardModel.ConnectedDevices);
            Assert.False(device.Connected);
            Assert.Null(_executor.ConnectedDevice);
            // Accepting the prompt switches to offline work on the configuration the provider
            // returns.
            notification.PositiveCallback(string.Empty);
            Assert.Same(ConfigurationProvider.Instance.Provide().Value, offline.Configuration);
        }

        [Fact]
        public async Task AProtectedDeviceAsksForItsKeywordUntilItIsRightThenGoesOnline()
        {
            _device.Keyword = "key123";
            var device = await ArrivedAsync();
            var selecting = _wizard.SelectDeviceAsyncCommand.ExecuteAsync(device);

            var prompt = await PromptAsync(NotificationType.KeywordInput);
            // While the keyword prompt is open the device is still locked, so a configuration read
            // fails.
            Assert.True((await _executor.OnReadConfigurationAsyncCommand(CancellationToken.None)).IsFailure);
            prompt.PositiveCallback("nokey");
            prompt = await PromptAsync(NotificationType.KeywordInput);
            // A wrong keyword uses up one retry, and the next prompt shows how many are left.
            Assert.Contains(FmbDevice.KeywordRetries - 1 + " retries left", prompt.Message);
            prompt.PositiveCallback("key123");
            await selecting;

            Assert.Same(device, _online.ConnectedDevice);
            Assert.True((await _executor.OnReadConfigurationAsyncCommand(CancellationToken.None)).IsSuccess);
        }

        [Fact]
        public async Task ADeviceLockedByAWrongKeywordIsUnlockedWithItsCodeThenAsksForTheKeyword()
        {
            _device.Keyword = "key123";
            // With one retry left, a single wrong keyword locks the device.
            _device.RetriesLeft = 1;
            var device = await ArrivedAsync();
            // The prompt is answered while the selection runs; the selection then ends on a
            // failure instead of going online.
            await Task.WhenAll(_wizard.SelectDeviceAsyncCommand.ExecuteAsync(device),
                PromptAsync(NotificationType.KeywordInput).ContinueWith(prompt => prompt.Result.PositiveCallback("nokey")));
            Assert.Contains("locked", (await PromptAsync(NotificationType.Failure)).Message);
            Assert.Null(_online);

            var selecting = _wizard.SelectDeviceAsyncCommand.ExecuteAsync(device);
            // A locked device first asks for its unlock code, which the prompt message contains,
            // and asks for the keyword only after that.
            var unlock = await PromptAsync(NotificationType.Unlock);
            Assert.Contains(_device.UnlockCode, unlock.Message);
            unlock.PositiveCallback(_device.UnlockCode);
            (await PromptAsync(NotificationType.KeywordInput)).PositiveCallback("key123");
            await selecting;

            Assert.Same(device, _online.ConnectedDevice);
        }

        [Fact]
        public async Task CancellingTheKeywordLeavesTheDeviceDisconnected()
        {
            _device.Keyword = "key123";
            var device = await ArrivedAsync();
            var selecting = _wizard.SelectDeviceAsyncCommand.ExecuteAsync(device);
            (await PromptAsync(NotificationType.KeywordInput)).NegativeCallback();
            await selecting;

            Assert.Null(_online);
            Assert.True(_prompts.IsEmpty);
            Assert.False(device.Connected);
            Assert.Null(_executor.ConnectedDevice);
        }

        [Fact]
        public async Task PickingADeviceModelsConfigurationGoesOffline()
        {
            OfflineConfigurationSelectorEventArgs offline = null;
            _wizard.OnOfflineConfigurationSelected += (s, a) => offline = a;

            // The entry with IMEI "offline" is present without any port arrival, and picking it
            // opens the Offline view.
            await _wizard.SelectDeviceAsyncCommand.ExecuteAsync(_wizard.ConfiguratorWizardModel.ConnectedDevices.Single(d => d.Imei == "offline"));
            Assert.Equal(ConfiguratorWizardViewEnum.Offline, _wizard.CurrentView);
            _wizard.SelectOfflineGroupCommand.Execute(_wizard.ConfiguratorWizardModel.OfflineConfigurations.Single(g => g.Type == "FMB920"));
            Assert.Equal(ConfiguratorWizardViewEnum.OfflineGroup, _wizard.CurrentView);
            // The group also holds a "home" entry, and selecting it returns the wizard to the
            // Offline view.
            var back = _wizard.ConfiguratorWizardModel.SelectedOfflineConfigurations.Single(c => c.HwVersion == "home");
            var configuration = _wizard.ConfiguratorWizardModel.SelectedOfflineConfigurations.Single(c => c.HwVersion == "FMB920");
            _wizard.SelectOfflineConfigurationCommand.Execute(configuration);

            Assert.Same(configuration, offline.Configuration);
            Assert.True(configuration.Selected);
            _wizard.SelectOfflineConfigurationCommand.Execute(back);
            Assert.Equal(ConfiguratorWizardViewEnum.Offline, _wizard.CurrentView);
        }
    }

    [Collection("Messenger")]
    public class DiscoveringTests
    {
        [Fact]
        public async Task RunStartsOneDiscoveringLoopHoweverOftenItIsSent()
        {
            var rounds = 0;
            // Only Running reports for serial connections are counted; other states and connection
            // types add 0.
            Messenger.Instance.Subscribe<DiscoveringEventArgs>(GetType(),
                args => rounds += args.ConnectionType == ConnectionType.Serial && args.DiscoveringState == DiscoveringState.Running ? 1 : 0);
            // The service is created only to hear the Run and Stop messages that follow; no
            // reference to it is kept.
            new SerialPortDiscoveringService();

            Messenger.Instance.Send(new DiscoveringServiceStateEventArgs(DiscoveringServiceState.Run));
            Messenger.Instance.Send(new DiscoveringServiceStateEventArgs(DiscoveringServiceState.Run));
            // The pause gives the loop time to report Running before Stop is sent.
            await Task.Delay(300);
            Messenger.Instance.Send(new DiscoveringServiceStateEventArgs(DiscoveringServiceState.Stop));
            Messenger.Instance.UnSubscribe<DiscoveringEventArgs>(GetType());

            // Two Run messages yield a single Running report, so the second Run does not start
            // another loop.
            Assert.Equal(1, rounds);
        }
    }
}
