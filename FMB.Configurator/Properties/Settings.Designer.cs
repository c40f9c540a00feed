namespace FMB.Configurator.Properties
{
    /// <summary>
    /// The user settings of Settings.settings: last used folders and the language.
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string SavedConfigLastUsedDir
        {
            get { return (string)this["SavedConfigLastUsedDir"]; }
            set { this["SavedConfigLastUsedDir"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string FirmwareLastUsedDir
        {
            get { return (string)this["FirmwareLastUsedDir"]; }
            set { this["FirmwareLastUsedDir"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("en-US")]
        public string Locale
        {
            get { return (string)this["Locale"]; }
            set { this["Locale"] = value; }
        }
    }
}
