/*
 * Builds every top-level view model once and decides, through CurrentViewModel, which one the main
 * window shows. A single CommandExecutor is created first and passed to the wizard, the command
 * panel, the status and security screens, the generated views and each firmware update. Wizard
 * events start, change or drop a configuration. Choosing one runs CleanConfiguration and then
 * GenerateConfiguration, which rebuilds the menu from ConfigurationProvider, registers each new
 * screen with CommandViewModel and routes its notifications to NotificationViewModel. Menu
 * selection, firmware updates and record reading then switch CurrentViewModel.
 */
using System;
using System.Linq;
using System.Reflection;
using log4net;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using FMB.Configurator.Command;
using FMB.Configurator.ConfiguratorWizard;
using FMB.Configurator.ConnectedDeviceStatus;
using FMB.Configurator.DataAcquisition;
using FMB.Configurator.DeviceInternalStatuses;
using FMB.Configurator.Events;
using FMB.Configurator.FirmwareUpdate;
using FMB.Configurator.Generated;
using FMB.Configurator.Geofencing;
using FMB.Configurator.IButton;
using FMB.Configurator.IO;
using FMB.Configurator.Menu;
using FMB.Configurator.Notification;
using FMB.Configurator.ReadRecords;
using FMB.Configurator.Security;
using FMB.Configurator.SecurityOffline;
using FMB.Configurator.Settings;
using UI.Core;
using UI.Core.Communication.Events;
using UI.Core.Config;
using UI.Core.Conventions;
using UI.Core.DiscoveringServices;
using UI.Core.Factory.Controls;

namespace FMB.Configurator
{
    public class ViewModelLocator : ViewModel
    {
        #region Private members

        /// <summary>
        /// Shared by every screen that talks to the device; it is created before any view model
        /// that takes it.
        /// </summary>
        private readonly CommandExecutor _commandExecutor;
        private readonly BluetoothDiscoveringService _bluetoothDiscoveringService;
        private readonly SerialPortDiscoveringService _serialPortDiscoveringService;

        #endregion

        #region Public properties

        /// <summary>
        /// The screen the main window shows: the wizard at start, then the menu selection, a
        /// firmware update or the record reader.
        /// </summary>
        public ViewModel CurrentViewModel
        {
            get { return _currentViewModel; }
            set { SetProperty(ref _currentViewModel, value); }
        }

        public MainWindowViewModel MainViewModel { get; private set; }
        public FirmwareUpdateViewModel FirmwareUpdateViewModel { get; private set; }
        public ReadRecordsViewModel ReadRecordsViewModel { get; private set; }
        public ConfiguratorWizardViewModel ConfiguratorWizardViewModel { get; private set; }
        public MenuViewModel MenuViewModel { get; private set; }
        public SettingsViewModel SettingsViewModel { get; private set; }
        public ConnectedDeviceStatusViewModel ConnectedDeviceStatusViewModel { get; private set; }
        public NotificationViewModel NotificationViewModel { get; private set; }
        public CommandViewModel CommandViewModel { get; private set; }

        #endregion

        #region Public methods

        public ViewModelLocator()
        {
            _commandExecutor = new CommandExecutor();
            _bluetoothDiscoveringService = new BluetoothDiscoveringService();
            _serialPortDiscoveringService = new SerialPortDiscoveringService();

            MainViewModel = new MainWindowViewModel();
            ConfiguratorWizardViewModel = new ConfiguratorWizardViewModel(_commandExecutor);
            CommandViewModel = new CommandViewModel(_commandExecutor);
            MenuViewModel = new MenuViewModel();
            NotificationViewModel = new NotificationViewModel();
            ConnectedDeviceStatusViewModel = new ConnectedDeviceStatusViewModel();
            ReadRecordsViewModel = new ReadRecordsViewModel();
            SettingsViewModel = new SettingsViewModel();

            // Starts on the wizard, before any configuration exists.
            CurrentViewModel = ConfiguratorWizardViewModel;

            // A null MenuItem is ignored, and the current screen stays.
            MenuViewModel.SelectedMenuItemChanged += (s, a) =>
            {
                if (a.MenuItem != null)
                {
                    var currentGeneratedViewModel = CurrentViewModel as GeneratedViewModel;
                    if (currentGeneratedViewModel != null)
                    {
                        // Only LlsControls sitting directly inside a GroupBoxControl count.
                        // Example: leaving a screen whose group box holds an LlsControl while
                        // online calls OnChangeCleanup, but the same screen in an offline
                        // configuration is left as it is.
                        if (currentGeneratedViewModel.Model.Controls.OfType<GroupBoxControl>().SelectMany(v => v.Controls).OfType<LlsControl>().Any()
                            && ConnectedDeviceStatusViewModel.ConnectedDeviceStatusModel.ConfigurationType == ConfigurationType.Online)
                        {
                            currentGeneratedViewModel.OnChangeCleanup();
                        }
                    }
                    var selectedGeneratedViewModel = a.MenuItem.ViewModel as GeneratedViewModel;
                    if (selectedGeneratedViewModel != null)
                    {
                        if (selectedGeneratedViewModel.Model.Controls.OfType<GroupBoxControl>().SelectMany(v => v.Controls).OfType<LlsControl>().Any()
                            && ConnectedDeviceStatusViewModel.ConnectedDeviceStatusModel.ConfigurationType == ConfigurationType.Online)
                        {
                            // The mirror case: under the same test, the screen being entered gets
                            // OnChangedInit before it becomes current.
                            selectedGeneratedViewModel.OnChangedInit();
                        }
                    }

                    Log.DebugFormat("Selected viewmodel: {0}", a.MenuItem.Caption);
                    // The switch happens after both hooks, so the cleanup runs on the old screen
                    // while it is still current.
                    CurrentViewModel = a.MenuItem.ViewModel;
                }
            };

            ConfiguratorWizardViewModel.OnOnlineConfigurationSelected += OnOnlineConfigurationSelected;
            ConfiguratorWizardViewModel.OnOfflineConfigurationSelected += ConfiguratorWizardViewModel_OnOfflineConfigurationSelected;
            ConfiguratorWizardViewModel.OnOnlineToOfflineConfigurationSelected += ConfiguratorWizardViewModel_OnOnlineToOfflineConfigurationSelected;
            // Wizard notifications go straight to the overlay instead of through the messenger.
            ConfiguratorWizardViewModel.OnNotification += (s, a) =>
            {
                NotificationViewModel.Notify(s, a);
            };
            CommandViewModel.OnFirmwareUpdate += CommandViewModel_OnFirmwareUpdate;
            // Record-reading progress comes from the shared executor, not from a view model.
            _commandExecutor.OnReadRecords += CommandExecutor_OnReadRecords;

            // The constructor ends by sending a Stop state for the discovering services through
            // the messenger.
            UI.Core.EventMessenger.Messenger.Instance.Send(new DiscoveringServiceStateEventArgs(DiscoveringServiceState.Stop));
        }

        /// <summary>
        /// Every firmware update gets a new view model bound to the chosen file and the shared
        /// executor.
        /// </summary>
        private void CommandViewModel_OnFirmwareUpdate(object sender, FirmwareUpdateEventArgs e)
        {
            FirmwareUpdateViewModel = new FirmwareUpdateViewModel(_commandExecutor, e.FirmwareFilePath);
            // ended or failed, the update leaves the device disconnected: back to the wizard as after a disconnect, on this
            // (the UI) thread, since the update's events come from the link's threads and the menu and wizard lists change
            var ui = System.Threading.SynchronizationContext.Current;
            // ui is read here, so this handler must run on a thread that has a
            // SynchronizationContext; the lambdas use it later.
            EventHandler disconnected = (s, a) => ui.Post(_ => UI.Core.EventMessenger.Messenger.Instance.Send(new ConfigurationDisconnectedEventArgs(ConfigurationType.Online)), null);
            FirmwareUpdateViewModel.OnFailure += disconnected;
            FirmwareUpdateViewModel.OnSuccess += disconnected;
            // This handler is subscribed after the disconnect handler, so on success the
            // disconnect message is posted before the success notice that carries the update
            // model's Message.
            FirmwareUpdateViewModel.OnSuccess += (s, a) => ui.Post(_ => NotificationViewModel.Notify(s, NotificationEventArgs.Success(FirmwareUpdateViewModel.FirmwareUpdateModel.Message)), null);
            CurrentViewModel = FirmwareUpdateViewModel;

            // Clears the generated menu, the messenger registrations and the property vault of the
            // previous configuration once the update screen has been made current.
            CleanConfiguration();
        }

        private void CommandExecutor_OnReadRecords(object sender, ReadRecordsEventArgs args)
        {
            // Every progress event updates the record reader, whether or not it is the current
            // screen.
            ReadRecordsViewModel.UpdateStatus(args.ReadRecordsState, args.Percentage, args.Error);

            if (args.ReadRecordsState == ReadRecordsState.Initializing)
            {
                // Only the Initializing state switches to the record screen; later states just
                // update it.
                CurrentViewModel = ReadRecordsViewModel;
            }

            //fmb file saved, select first visible menu item
            if (args.ReadRecordsState == ReadRecordsState.TransmittionEnd)
            {
                MenuViewModel.SelectFirstVisibleItem();
            }
        }

        private void OnOnlineConfigurationSelected(object sender, OnlineConfigurationSelectorEventArgs args)
        {
            // The status view model is told before the rebuild. GenerateConfiguration reads
            // ConfigurationType and SupportStatuses from its model when it chooses the Status and
            // Security items.
            ConnectedDeviceStatusViewModel.OnLineConfiguration(args.ConnectedDevice);
            if (args.ConnectedDevice != null)
            {
                ReGenerateConfiguration();

                MenuViewModel.SelectFirstVisibleItem();

                // Update visibility before requerying all the information since configuration status command interferes with reading of wizard device information
                CommandViewModel.UpdateControlsVisibility(ConfigurationType.Online, args.ConnectedDevice);
                // The read starts with CancellationToken.None, so nothing here can cancel it.
                CommandViewModel.OnReadConfigurationAsyncCommand(System.Threading.CancellationToken.None);
            }
            else
            {
                // A null device tears down the configuration, hides the device commands with
                // NotSet and goes back to the wizard.
                CleanConfiguration();
                CommandViewModel.UpdateControlsVisibility(ConfigurationType.NotSet);
                CurrentViewModel = ConfiguratorWizardViewModel;
            }
        }

        private void ConfiguratorWizardViewModel_OnOfflineConfigurationSelected(object sender, OfflineConfigurationSelectorEventArgs args)
        {
            // A null configuration gets the same teardown and the return to the wizard.
            if (args.Configuration != null)
            {
                ReGenerateConfiguration();

                MenuViewModel.SelectFirstVisibleItem();

                ConnectedDeviceStatusViewModel.OffLineConfiguration(args.Configuration);

                CommandViewModel.UpdateControlsVisibility(ConfigurationType.Offline);
            }
            else
            {
                CleanConfiguration();
                CurrentViewModel = ConfiguratorWizardViewModel;
            }
        }

        private void ConfiguratorWizardViewModel_OnOnlineToOfflineConfigurationSelected(object sender, OnlineToOfflineConfigurationSelectorEventArgs args)
        {
            // There is no rebuild here, because CleanConfiguration is not called. Status and the
            // online Security item were tagged DependOn.Device in GenerateConfiguration. The
            // generated screens, tagged DependOn.Configuration, and the property vault are kept.
            MenuViewModel.DisableDeviceDependent();
            ConnectedDeviceStatusViewModel.OffLineConfiguration(args.Configuration);
            CommandViewModel.UpdateControlsVisibility(ConfigurationType.Offline);
        }

        #endregion

        #region Commands

        #endregion

        #region Private methods

        /// <summary>
        /// Teardown runs before generation, so the new screens and their registrations are added to
        /// an emptied menu and vault.
        /// </summary>
        private void ReGenerateConfiguration()
        {
            CleanConfiguration();
            GenerateConfiguration();
        }

        /// <summary>
        /// Shared teardown for regenerating, for dropping a configuration and for starting a
        /// firmware update.
        /// </summary>
        private void CleanConfiguration()
        {
            MenuViewModel.ResetGeneratedMenu();
            UI.Core.EventMessenger.Messenger.Instance.UnRegisterAll();
            CommandViewModel.CleanPropertyVault();
        }

        /// <summary>
        /// The menu is built inside the OnSuccess continuation of the provided configuration, and
        /// that Result is returned to the caller.
        /// </summary>
        private Result GenerateConfiguration()
        {
            return ConfigurationProvider.Instance.Provide()
                .OnSuccess(configuration =>
                {
                    // Status is added first. Its boolean argument is true only for an online
                    // device that supports statuses, so an online device without status support,
                    // or any offline configuration, gets false.
                    MenuViewModel.AddMenuItem("Status", "status", new DeviceInternalStatusesViewModel(_commandExecutor),
                    MenuType.Generated,
                    ConnectedDeviceStatusViewModel.ConnectedDeviceStatusModel.ConfigurationType == ConfigurationType.Online && ConnectedDeviceStatusViewModel.ConnectedDeviceStatusModel.SupportStatuses,
                    DependOn.Device);

                    // Online, Security talks to the device through the shared executor and is
                    // tagged DependOn.Device; the boolean is always true inside this branch.
                    if (ConnectedDeviceStatusViewModel.ConnectedDeviceStatusModel.ConfigurationType == ConfigurationType.Online)
                    {
                        MenuViewModel.AddMenuItem("Security", "security",
                            new SecurityViewModel(_commandExecutor),
                            MenuType.Generated,
                            ConnectedDeviceStatusViewModel.ConnectedDeviceStatusModel.ConfigurationType == ConfigurationType.Online,
                            DependOn.Device);
                    }
                    else
                    {
                        // Offline, Security appears only when the configuration carries a Keyword
                        // and AssignParameters succeeds. It is then registered with
                        // CommandViewModel like the generated views.
                        if (configuration.Keyword != null)
                        {
                            var offlineSecurityViewModel = new OfflineSecurityViewModel();
                            offlineSecurityViewModel.AssignParameters(configuration.Keyword)
                                .OnSuccess(() =>
                                {
                                    MenuViewModel.AddMenuItem("Security", "security",
                                            offlineSecurityViewModel,
                                            MenuType.Generated,
                                            true,
                                            DependOn.Configuration);

                                    CommandViewModel.Register(offlineSecurityViewModel);
                                });
                        }
                    }

                    // ToList takes a snapshot, and the views are then added in ascending Id order
                    // after Status and Security. Example: Ids 3, 1, 2 give the menu order 1, 2, 3.
                    foreach (var view in configuration.GeneratedViewsList.ToList().OrderBy(x => x.Id))
                    {
                        // The type test is exact, so a subclass of one of these configuration
                        // types falls through to the generic GeneratedViewModel branch.
                        if (view.GetType() == typeof(GeofencingConfiguration))
                        {
                            var geoFencingViewModel = new GeofencingViewModel();
                            // Each special view follows the same steps, and only if
                            // AssignParameters succeeds: forward its notifications to the overlay,
                            // add a DependOn.Configuration menu item and register it with
                            // CommandViewModel. A view that fails is left out of the menu.
                            geoFencingViewModel.AssignParameters(view as GeofencingConfiguration)
                                .OnSuccess(() =>
                                {
                                    geoFencingViewModel.Notification += (s, a) =>
                                    {
                                        NotificationViewModel.Notify(s, a);
                                    };

                                    MenuViewModel.AddMenuItem(view.Name, view.ClassName,
                                        geoFencingViewModel,
                                        MenuType.Generated,
                                        true,
                                        DependOn.Configuration);

                                    CommandViewModel.Register(geoFencingViewModel);
                                });
                        }
                        else if (view.GetType() == typeof(IbuttonConfiguration))
                        {
                            var iButtonViewModel = new IButtonViewModel();
                            iButtonViewModel.AssignParameters(view as IbuttonConfiguration)
                                .OnSuccess(() =>
                                {
                                    iButtonViewModel.Notification += (s, a) =>
                                    {
                                        NotificationViewModel.Notify(s, a);
                                    };

                                    MenuViewModel.AddMenuItem(view.Name, view.ClassName,
                                        iButtonViewModel,
                                        MenuType.Generated,
                                        true,
                                        DependOn.Configuration);

                                    CommandViewModel.Register(iButtonViewModel);
                                });
                        }
                        else if (view.GetType() == typeof(IoConfiguration))
                        {
                            var ioViewModel = new IoViewModel();
                            ioViewModel.AssignParameters(view as IoConfiguration)
                                .OnSuccess(() =>
                                {
                                    ioViewModel.Notification += (s, a) =>
                                    {
                                        NotificationViewModel.Notify(s, a);
                                    };

                                    MenuViewModel.AddMenuItem(view.Name, view.ClassName,
                                      ioViewModel,
                                      MenuType.Generated,
                                      true,
                                      DependOn.Configuration);

                                    CommandViewModel.Register(ioViewModel);
                                });
                        }
                        else if (view.GetType() == typeof(DataAcquisitionConfiguration))
                        {
                            var dataAcquisitionViewModel = new DataAcquisitionViewModel();
                            dataAcquisitionViewModel.AssignParameters(view as DataAcquisitionConfiguration)
                                .OnSuccess(() =>
                                {
                                    dataAcquisitionViewModel.Notification += (s, a) =>
                                    {
                                        NotificationViewModel.Notify(s, a);
                                    };

                                    MenuViewModel.AddMenuItem(view.Name, view.ClassName,
                                      dataAcquisitionViewModel,
                                      MenuType.Generated,
                                      true,
                                      DependOn.Configuration);

                                    CommandViewModel.Register(dataAcquisitionViewModel);
                                });
                        }
                        else
                        {
                            // Every other view becomes a GeneratedViewModel, the only kind in this
                            // loop that receives the shared executor.
                            var viewModel = new GeneratedViewModel(_commandExecutor);
                            viewModel.AssignParameters(view as ViewConfiguration)
                                .OnSuccess(() =>
                                {
                                    viewModel.Notification += (s, a) =>
                                    {
                                        NotificationViewModel.Notify(s, a);
                                    };

                                    MenuViewModel.AddMenuItem(view.Name, view.ClassName,
                                        viewModel,
                                        MenuType.Generated,
                                        true,
                                        DependOn.Configuration);

                                    CommandViewModel.Register(viewModel);
                                });
                        }
                    }
                });
        }
        #endregion

        /// <summary>
        /// One logger for the class, named after the declaring type found at run time.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Backing field for CurrentViewModel.
        /// </summary>
        private ViewModel _currentViewModel;
    }
}
