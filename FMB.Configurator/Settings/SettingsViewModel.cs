/*
 * Loads the saved UI language at startup, applies it, and lets the user pick and save another. The
 * constructor fills the culture list from the localization provider and reads the stored locale
 * from user settings. If the user config file is corrupt, it deletes the file and falls back to a
 * default culture, then applies the matching culture. ApplyCulture is the one place that switches
 * thread and localization cultures, stores the choice and syncs the selected index; SaveSettings
 * sends the user's choice through it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Configuration;
using FMB.Configurator.Properties;
using log4net;
using Jalterex.WPF.Base;
using WPFLocalizeExtension.Engine;

namespace FMB.Configurator.Settings
{
    public class SettingsViewModel : ViewModel
    {
        private static readonly ILog Log =
          LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private SettingsModel _settingsModel;


        public SettingsViewModel()
        {
            SettingsModel = new SettingsModel();

            // Replaces the empty collection the model created with the provider's list, so
            // SelectedCulture indexes follow the provider's order.
            SettingsModel.CultureInfos = LocalizeDictionary.Instance.DefaultProvider.AvailableCultures;

            SaveSettings = new RelayCommand(OnSaveSettings);

            string userCulture;

            try
            {
                Configurator.Properties.Settings.Default.Reload();
                // Opening the per-user configuration is what brings a corrupt user config file to
                // light as the ConfigurationErrorsException handled below.
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                userCulture = Configurator.Properties.Settings.Default.Locale;
            }
            catch (ConfigurationErrorsException ex)
            {
                string configFilePath = ex.Filename;
                Log.Error("Cannot open config file", ex);

                // The bad file's content is logged before deletion, and settings are reloaded so
                // later reads no longer hit the broken file.
                if (File.Exists(configFilePath))
                {
                    Log.ErrorFormat("Config file {0} content:\n{1}", configFilePath, File.ReadAllText(configFilePath));
                    File.Delete(configFilePath);
                    Log.Error("Config file deleted");

                    Configurator.Properties.Settings.Default.Reload();
                    Log.Debug("User configuration reloaded");
                }
                else
                {
                    Log.ErrorFormat("Config file {0} does not exist", configFilePath);
                }

                // The fallback culture is used whether or not the file existed and was deleted.
                userCulture = "en-US";
                    Log.DebugFormat("Using default culture {0}", userCulture);
            }

            var foundCulture =
                SettingsModel.CultureInfos.FirstOrDefault(x => x.Name == userCulture);

            // If the stored name is not in the available list, nothing is applied and
            // SelectedCulture stays at its default of 0.
            if (foundCulture != null)
            {
                ApplyCulture(foundCulture);
            }
        }

        /// <summary>
        /// Also saves the setting, so the startup call writes the stored locale back even when it
        /// has not changed.
        /// </summary>
        private void ApplyCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            LocalizeDictionary.Instance.Culture = culture;

            Configurator.Properties.Settings.Default.Locale = culture.Name;
            Configurator.Properties.Settings.Default.Save();
            SettingsModel.SelectedCulture = SettingsModel.CultureInfos.IndexOf(culture);
        }

        public SettingsModel SettingsModel
        {
            get { return _settingsModel; }
            set { SetProperty(ref _settingsModel, value); }
        }

        public RelayCommand SaveSettings { get; private set; }

        private void OnSaveSettings()
        {
            // ElementAtOrDefault returns null for an index outside the list, such as -1 when
            // nothing is selected, and nothing changes in that case.
            var selectedCulture = SettingsModel.CultureInfos.ElementAtOrDefault(SettingsModel.SelectedCulture);

            if (selectedCulture != null)
            {
                ApplyCulture(selectedCulture);
            }
        }
    }
}
