/*
 * At startup, scans the Configurations folder beside the executable for XML descriptions and
 * registers each with the shared configuration provider, tagged with this assembly's version. It
 * logs the files the provider rejects, then installs the XML localization provider as the default.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using UI.Core;
using UI.Core.Localization;
using WPFLocalizeExtension.Engine;

namespace FMB.Configurator
{
    /// <summary>
    /// Loads at start what ships beside the program: every configuration description and the localization.
    /// </summary>
    public static class ConfigurationLoader
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string ConfigurationsDirectory = "Configurations";

        public static void Load()
        {
            LoadConfigurations(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationsDirectory));
            LocalizeDictionary.Instance.DefaultProvider = new XmlLocalizationProvider();
        }

        public static void LoadConfigurations(string directory)
        {
            // A missing folder is not an error: nothing is registered and startup goes on.
            if (!Directory.Exists(directory))
            {
                return;
            }

            var configuratorVersion = typeof(ConfigurationLoader).Assembly.GetName().Version;
            foreach (var file in Directory.GetFiles(directory, "*.xml"))
            {
                // Each file is offered with the configurator's own assembly version; a rejection
                // only gets an info log entry and the loop moves on to the next file.
                var result = ConfigurationProvider.Instance.AddConfiguration(file, configuratorVersion);
                if (result.IsFailure)
                {
                    Log.InfoFormat("Configuration {0} not loaded: {1}", file, result.Error);
                }
            }
        }
    }
}
