namespace FMB.Configurator.Menu
{
    /// <summary>
    /// The menu list an item belongs to.
    /// </summary>
    public enum MenuType
    {
        /// <summary>
        /// Constant items go to ConstantMenuItems, and Generated items to GeneratedMenuItems.
        /// </summary>
        Constant,
        Generated
    }
}
