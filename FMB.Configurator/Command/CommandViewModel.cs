/*
 * Backs the configurator's command buttons by wiring seven async commands to handlers that move
 * parameter values between a shared PropertyVault, the connected device through ICommunication,
 * and files picked in file dialogs. Other view models add their track items to the vault through
 * Register, and the device and file loads and saves then work on those items. Results and
 * confirmation prompts go out as notifications on the shared Messenger, and the user's answers
 * come back through callbacks. CommandModel's visibility flags follow the configuration type, and
 * a disconnect message resets them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;
using log4net;
using Microsoft.Win32;
using SerialPortWrapper.Response;
using FMB.Configurator.Events;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using UI.Core;
using UI.Core.Config;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using UI.Core.PropertiesSynchronization;
using FMB.Portation;
using UI.Core.Communication;
using UI.Core.Conventions;
using UI.Core.Communication.Events;
using UI.Core.EventMessenger;
using FMB.Configurator.Properties;
using UI.Core.Interfaces;

namespace FMB.Configurator.Command
{
  public class CommandViewModel : ViewModel
  {
    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers does not throw. It carries
    /// the chosen firmware path once the user confirms the update.
    /// </summary>
    public event FirmwareUpdateEventHandler OnFirmwareUpdate = (sender, args) => {};

    public ICommunication CommandExecutor { get; private set; }

    public IAsyncCommand ReadConfigurationAsyncCommand { get; private set; }
    public IAsyncCommand StoreConfigurationAsyncCommand { get; private set; }
    public IAsyncCommand ReadConfigurationFromFileAsyncCommand { get; private set; }
    public IAsyncCommand StoreConfigurationToFileAsyncCommand { get; private set; }
    public IAsyncCommand ResetToDefaultAsyncCommand { get; private set; }
    public IAsyncCommand UpdateFirmwareAsyncCommand { get; private set; }
    public IAsyncCommand ReadRecordsToFileAsyncCommand { get; private set; }

    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Created once in the constructor and never reassigned. It holds the track items added through
    /// Register and is the source and target of the configuration loads and saves below.
    /// </summary>
    private readonly PropertyVault _propertyVault;
    private CommandModel _commandModel;

    public CommandModel CommandModel
    {
      get { return _commandModel; }
      set { SetProperty(ref _commandModel, value); }
    }

    public CommandViewModel(ICommunication commandExecutor)
    {
      _propertyVault = new PropertyVault();

      CommandExecutor = commandExecutor;

      CommandModel = new CommandModel();
      ReadConfigurationAsyncCommand = new AsyncCommand(OnReadConfigurationAsyncCommand);
      StoreConfigurationAsyncCommand = new AsyncCommand(OnStoreConfigurationAsyncCommand);
      ReadConfigurationFromFileAsyncCommand = new AsyncCommand(OnReadConfigurationFromFileAsyncCommand);
      StoreConfigurationToFileAsyncCommand = new AsyncCommand(OnStoreConfigurationToFileAsyncCommand);
      ResetToDefaultAsyncCommand = new AsyncCommand(OnResetToDefaultAsyncCommand);
      UpdateFirmwareAsyncCommand = new AsyncCommand(OnUpdateFirmwareAsyncCommand);
      ReadRecordsToFileAsyncCommand = new AsyncCommand(OnReadRecordsToFileAsyncCommand);

      // On disconnect, both command groups are hidden by passing NotSet, which falls to the
      // default case.
      Messenger.Instance.Subscribe<ConfigurationDisconnectedEventArgs>(GetType(), OnConfigurationDisconnected);
    }

    private void OnConfigurationDisconnected(ConfigurationDisconnectedEventArgs args)
    {
      UpdateControlsVisibility(ConfigurationType.NotSet);
    }

    /// <summary>
    /// connectedDevice is dereferenced without a check, so callers must pass a non-null device.
    /// </summary>
    public void UpdateControlsVisibility(ConfigurationType configurationType, ConnectedDevice connectedDevice)
    {
      UpdateControlsVisibility(configurationType);
      CommandModel.ReadRecordsEnabled = connectedDevice.ReadRecordsEnabled;
    }

    /// <summary>
    /// Offline shows only file commands and Online shows both groups. NotSet or any other value
    /// hides both.
    /// </summary>
    public void UpdateControlsVisibility(ConfigurationType configurationType)
    {
      switch (configurationType)
      {
        case ConfigurationType.Offline:
          CommandModel.ShowDeviceCommands = false;
          CommandModel.ShowFileCommands = true;
          break;
        case ConfigurationType.Online:
          //device + file configurator
          CommandModel.ShowDeviceCommands = true;
          CommandModel.ShowFileCommands = true;
          break;
        default:
          CommandModel.ShowDeviceCommands = false;
          CommandModel.ShowFileCommands = false;
          break;
      }
    }

    /// <summary>
    /// Conditional picks a branch by the read result's IsSuccess. On success the parameters go into
    /// the vault and a success notice is sent. The OnFailure in that branch runs only if a step
    /// before it turns the result into a failure, and then it logs and reports that loading failed.
    /// </summary>
    public async Task OnReadConfigurationAsyncCommand(CancellationToken token)
    {
      if (_propertyVault == null)
      {
        Messenger.Instance.Send(NotificationEventArgs.Failure("Device not connected"));
        return;
      }

      await CommandExecutor
          .OnReadConfigurationAsyncCommand(token)
          .Conditional(readResult => readResult.IsSuccess,
              readResult => 
                  readResult
                      .OnSuccess(parameters => _propertyVault.UpdatePropertyVaultWithNewValues(parameters))
                      .OnSuccess(() => Messenger.Instance.Send(NotificationEventArgs.Success("Parameters loaded")))
                      .OnFailure(result => {
                        Log.ErrorFormat("Failed to load parameters : {0}", result.Error);
                        Messenger.Instance.Send(NotificationEventArgs.Failure($"Failed to load parameters. {result.Error}"));
                      }),
              readResult =>
              {
                Messenger.Instance.Send(NotificationEventArgs.Failure($"Failed to read parameters. {readResult.Error}"));

                // The failure branch also returns a Task of Result, so both branches of
                // Conditional have the same shape.
                return TaskEx.FromResult(Result.Fail(readResult.Error));
              });
    }

    public async Task OnStoreConfigurationAsyncCommand(CancellationToken token)
    {
      if (_propertyVault == null)
      {
        Messenger.Instance.Send(NotificationEventArgs.Failure("Device not connected"));
        return;
      }

      // Ensure turns an empty change set into a failure and shows "Nothing to save", so the device
      // is not contacted. The vault is updated with the written entries only after the device
      // accepts them. Errors longer than 100 characters are cut: a 150-character error shows its
      // first 100 characters followed by "...".
      await _propertyVault.ResolveChanges()
          .Ensure(propertyEntries => propertyEntries.Count > 0, "No changes found", () => Messenger.Instance.Send(NotificationEventArgs.Info("Nothing to save")))
          .OnSuccess(propertyEntries =>
              CommandExecutor
                  .OnStoreConfigurationAsyncCommand(propertyEntries.ToList(), token)
                  .OnSuccess(() => _propertyVault.UpdateVault(propertyEntries))
                  .OnSuccess(() => Messenger.Instance.Send(NotificationEventArgs.Success("Parameters saved")))
                  .OnFailure(
                      result => Messenger.Instance.Send(NotificationEventArgs.Failure($"Failed to save configuration : {(result.Error.Length > 100 ? result.Error.Substring(0, 100) : result.Error)} {(result.Error.Length > 100 ? "..." : string.Empty)}")
                  )));
    }

    /// <summary>
    /// The handler returns as soon as the prompt is sent, and the reset runs in the Yes callback
    /// with the captured token. After a successful reset the configuration is read again, so the
    /// vault reflects the device's new values. No does nothing.
    /// </summary>
    async Task OnResetToDefaultAsyncCommand(CancellationToken token)
    {
      Messenger.Instance.Send(NotificationEventArgs.YesNo(
          "Do you really want to reset all settings to default",
      "Reset to default",
      async arg =>
      {
        await CommandExecutor
            .OnResetToDefaultAsyncCommand(token)
            .OnSuccess(() => Messenger.Instance.Send(NotificationEventArgs.Success("Reset succeded")))
            .OnFailure(result => Messenger.Instance.Send(NotificationEventArgs.Failure("Reset failed")))
            .OnSuccess(async () =>
            {
              await OnReadConfigurationAsyncCommand(token);
            });
      }, () => { }));
    }
    async Task OnReadConfigurationFromFileAsyncCommand(CancellationToken token)
    {
      var lastDir = Properties.Settings.Default.SavedConfigLastUsedDir;
      
      // Uses the application's base directory when no directory is remembered or the remembered
      // one no longer exists.
      if (string.IsNullOrEmpty(lastDir) || !Directory.Exists(lastDir))
      {
        lastDir = AppDomain.CurrentDomain.BaseDirectory;
      }

      // The current configuration supplies the version, hardware version and keyword used in the
      // checks below. Without it the load stops before any dialog is shown.
      var configuration = ConfigurationProvider.Instance.Provide();

      if (configuration.IsFailure)
      {
        Messenger.Instance.Send(NotificationEventArgs.Failure("Configuration not loaded"));
        return;
      }

      var dialog = new OpenFileDialog
      {
        InitialDirectory = lastDir,
        Filter = "TCP (*.cfg)|*.cfg|Configuration (*.config)|*.config"
      };
      var dialogResult = dialog.ShowDialog();

      if (!dialogResult.HasValue || !dialogResult.Value)
      {
        return;
      }

      // Delay throws if the token is already cancelled, so a cancelled command stops here before
      // anything is read.
      await TaskEx.Delay(1, token);

      var directoryName = Path.GetDirectoryName(dialog.FileName);
      
      // The directory is remembered only when the chosen path yields one.
      if (!string.IsNullOrEmpty(directoryName))
      {
        Properties.Settings.Default.SavedConfigLastUsedDir = directoryName;
        Properties.Settings.Default.Save();        
      }

      // Takes the text after the last dot, so "a.b.cfg" gives "cfg". Only an exact, case-sensitive
      // "config" uses the XML reader, and every other extension is parsed as semicolon-separated.
      var fileExtension = dialog.FileName.Substring(dialog.FileName.LastIndexOf(".") + 1);
      Result<ConfigurationPortation> portationResult;

      if (fileExtension == "config")
        portationResult = FileStore.Instance.XmlDeserialize<ConfigurationPortation>(dialog.FileName, true);
      else
        portationResult = FileStore.Instance.SemiColonSeparatedDeserialize(dialog.FileName, true);
      
      if (portationResult.IsFailure)
      {
        Messenger.Instance.Send(NotificationEventArgs.Failure("Failed to load"));
        return;
      }

      // Warns when the file's version is not lower than or equal to the current configuration's
      // version.
      if (!portationResult.Value.Version.IsLowerOrEqualThan(configuration.Value.Version))
      {
        var proceed = false;
        var goBack = false;

        // The answer arrives through a callback, so the method polls every 100 ms. Yes sets
        // proceed and continues. No sets goBack, and the method returns without applying anything.
        // If neither callback runs, only cancelling the token ends the loop, because Delay then
        // throws.
        Messenger.Instance.Send(NotificationEventArgs.YesNo(
            "Configuration version do not match current configuration. Some parameters might not be loaded. Continue ?",
            "Configuration mismatch",
            e => proceed = true, () => goBack = true));

        while (!proceed)
        {
          await TaskEx.Delay(100, token);
          if (goBack) return;
        }
      }

      // Hardware versions must be exactly equal. A mismatch uses the same prompt-and-poll pattern.
      if (portationResult.Value.HwVersion != configuration.Value.HwVersion)
      {
        var proceed = false;
        var goBack = false;

        Messenger.Instance.Send(NotificationEventArgs.YesNo(
            "Configuration hardware version do not match current configuration. Some parameters might not be loaded. Continue ?",
            "Hardware mismatch",
            e => proceed = true, () => goBack = true));
        
        while (!proceed)
        {
          await TaskEx.Delay(100, token);
          if (goBack) return;
        }
      }

      if (configuration.Value.Keyword != null)
      {
        // Checks the file's entry for the configuration's keyword parameter. A prompt is shown
        // only when that entry has a non-empty value, a device is connected, and its keyword
        // differs.
        var keywordItem = portationResult.Value.ConfigurationPortationItems.FirstOrDefault(x => x.Id == configuration.Value.Keyword.ParameterId);

        if (keywordItem != null && !string.IsNullOrEmpty(keywordItem.Value) && CommandExecutor.ConnectedDevice != null && CommandExecutor.ConnectedDevice.Keyword != keywordItem.Value)
        {
          var proceed = false;
          var goBack = false;

          Messenger.Instance.Send(NotificationEventArgs.YesNo(
              $"Configuration keyword does not match current keyword set on device.\nDo want to set new keyword \"{keywordItem.Value}\" ?",
              "Keyword mismatch",
              e => proceed = true, () => goBack = true));

          while (!proceed)
          {
            await TaskEx.Delay(100, token);
            // This uses break rather than return, so declining the keyword change still lets the
            // file's values load below.
            if (goBack) break;
          }

          if (proceed)
          {
            // A device with no keyword gets SetKeyword with the file value passed as both
            // arguments. Otherwise ChangeKeyword receives the current keyword and the new one.
            if (string.IsNullOrEmpty(CommandExecutor.ConnectedDevice.Keyword))
              await CommandExecutor.SetKeyword(keywordItem.Value, keywordItem.Value, token);
            else
              await CommandExecutor.ChangeKeyword(CommandExecutor.ConnectedDevice.Keyword, keywordItem.Value, token);
          }
        }
      }

      // Reached only after each mismatch prompt above was accepted, or after the keyword prompt
      // was answered either way.
      _propertyVault.SetProperties(portationResult.Value);
    }

    async Task OnStoreConfigurationToFileAsyncCommand(CancellationToken token)
    {
      var lastDir = Properties.Settings.Default.SavedConfigLastUsedDir;

      if (string.IsNullOrEmpty(lastDir) || !Directory.Exists(lastDir))
      {
        lastDir = AppDomain.CurrentDomain.BaseDirectory;
      }

      var configuration = ConfigurationProvider.Instance.Provide();

      if (configuration.IsFailure)
      {
        Messenger.Instance.Send(NotificationEventArgs.Failure("Configuration not loaded"));
        return;
      }

      // Only .cfg is offered, and the file is always written in the semicolon-separated format,
      // whatever name is typed.
      var dialog = new SaveFileDialog
      {
        InitialDirectory = lastDir,
        Filter = "TCP (*.cfg)|*.cfg"
      };
      var dialogResult = dialog.ShowDialog();

      if (!dialogResult.HasValue || !dialogResult.Value)
      {
        return;
      }

      var directoryName = Path.GetDirectoryName(dialog.FileName);

      if (!string.IsNullOrEmpty(directoryName))
      {
        Properties.Settings.Default.SavedConfigLastUsedDir = directoryName;
        Properties.Settings.Default.Save();
      }

      await TaskEx.Delay(1, token);

      var propertyEntries = _propertyVault.GetTrackItems();
      // The file header is copied from the current configuration, not from the device.
      var portation = new ConfigurationPortation
      {
        Version = configuration.Value.Version,
        HwVersion = configuration.Value.HwVersion,
        Title = configuration.Value.Title,
        MinConfiguratorVersion = configuration.Value.MinimumConfiguratorVersion,
        FmType = configuration.Value.FmType
      };
      
      // Items are sorted by Id and converted with the invariant culture, so 1.5 is written as
      // "1.5" under any locale instead of "1,5".
      propertyEntries.Value.OrderBy(x => x.Id).Select(x => new ConfigurationPortationItem
      {
        Id = x.Id,
        Value = Convert.ToString(x.GetModelValue(), CultureInfo.InvariantCulture)
      }).ToList().ForEach(portation.ConfigurationPortationItems.Add);

      // The keyword entry is added after the sorted items, and only when the device supports
      // keywords and has a non-empty one and the configuration defines a keyword parameter.
      if (CommandExecutor.ConnectedDevice != null && CommandExecutor.ConnectedDevice.KeywordSupported && configuration.Value.Keyword != null && !string.IsNullOrEmpty(CommandExecutor.ConnectedDevice.Keyword))
      {
        portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem
        {
          Id = configuration.Value.Keyword.ParameterId,
          Value = CommandExecutor.ConnectedDevice.Keyword
        });
      }

      FileStore.Instance.SemiColonSeparated(portation, dialog.FileName, true);
    }

    /// <summary>
    /// Collects the given view model's track items into the shared vault. Items registered here are
    /// what the read, store and file commands act on.
    /// </summary>
    public void Register(IViewModel viewModel)
    {
      var entries = viewModel.CollectTrackItems();
      _propertyVault.RegisterTrackItems(entries);
    }

    /// <summary>
    /// Clears what the vault holds, so later loads and saves only see items registered after this
    /// call.
    /// </summary>
    public void CleanPropertyVault()
    {
      _propertyVault.Clean();
    }

    async Task OnUpdateFirmwareAsyncCommand(CancellationToken token)
    {
      // The firmware directory is remembered separately from the configuration file directory.
      var lastDir = Properties.Settings.Default.FirmwareLastUsedDir;

      if (string.IsNullOrEmpty(lastDir) || !Directory.Exists(lastDir))
      {
        lastDir = AppDomain.CurrentDomain.BaseDirectory;
      }

      var dialog = new OpenFileDialog
      {
        InitialDirectory = lastDir,
        Filter = "Firmware (*.e.XIM*)|*.e.XIM*"
      };

      var dialogResult = dialog.ShowDialog();

      if (!dialogResult.HasValue || !dialogResult.Value)
      {
        return;
      }

      var directoryName = Path.GetDirectoryName(dialog.FileName);
      
      if (!string.IsNullOrEmpty(directoryName))
      {
        Properties.Settings.Default.FirmwareLastUsedDir = directoryName;
        Properties.Settings.Default.Save();
      }
      
      // The update itself is not performed here. Answering Yes raises OnFirmwareUpdate with the
      // chosen file path for a subscriber to handle.
      Messenger.Instance.Send(
        NotificationEventArgs.YesNo("Do you really want to update firmware?",
        "Firmware update",
        arg => { OnFirmwareUpdate(this,new FirmwareUpdateEventArgs(dialog.FileName));},
        () => { }));
    }

    /// <summary>
    /// No directory is remembered here. The chosen path is handed to the executor as a FileInfo
    /// together with the token, and the outcome is reported as a success or failure notice.
    /// </summary>
    private async Task OnReadRecordsToFileAsyncCommand(CancellationToken token)
    {
      var dialog = new SaveFileDialog
      {
        Title = "Save records to file",
        Filter = "Records file (*.bin)|*.bin"
      };
      var dialogResult = dialog.ShowDialog();

      if (!dialogResult.HasValue || !dialogResult.Value)
      {
        return;
      }

      var readResult = await CommandExecutor.OnReadRecordsAsyncCommand(new FileInfo(dialog.FileName), token);
      
      if (readResult.IsSuccess)
      {
        Messenger.Instance.Send(NotificationEventArgs.Success("Records read successfully."));
      }
      else if (readResult.IsFailure)
      {
        Messenger.Instance.Send(NotificationEventArgs.Failure("Failed to read records."));
      }
    }
  }
}
