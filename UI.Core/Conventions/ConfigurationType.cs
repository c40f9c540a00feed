namespace UI.Core.Conventions
{
    /// <summary>
    /// Configurator type
    /// </summary>
    public enum ConfigurationType
    {
        /// <summary>
        /// Configurator Active File is generated in memory
        /// </summary>
        NotSet,
        /// <summary>
        /// Configurator is online. Configuration is get directly from device
        /// </summary>
        Online,
        /// <summary>
        /// Configurator is offline. Active configuration is from file.
        /// </summary>
        Offline
    }
}
