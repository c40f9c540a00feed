namespace UI.Core.Conventions
{
    /// <summary>
    /// App Wizard View positions
    /// </summary>
    public enum ConfiguratorWizardViewEnum
    {
        /// <summary>
        /// Configurator home
        /// </summary>
        Home = 0,
        /// <summary>
        /// Offline view
        /// </summary>
        Offline = 1,
        /// <summary>
        /// Offline group view. Selected group from home view
        /// </summary>
        OfflineGroup = 2
    }
}
