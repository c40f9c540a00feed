namespace FMB.Configurator.Menu
{
    /// <summary>
    /// What a menu item needs to be shown: a configuration only, or a connected device.
    /// </summary>
    public enum DependOn
    {
        Configuration,
        /// <summary>
        /// Items needing a device are hidden by DisableDeviceDependent.
        /// </summary>
        Device
    }
}
