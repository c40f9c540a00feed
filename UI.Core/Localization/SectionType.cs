namespace UI.Core.Localization
{
    /// <summary>
    /// Parameter types.
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// Parameter.
        /// </summary>
        Parameter,
        /// <summary>
        /// Group.
        /// </summary>
        Group,
        /// <summary>
        /// Settings menu.
        /// </summary>
        Menu,
        /// <summary>
        /// Digital inputs menu header row.
        /// </summary>
        DaHeader,
        /// <summary>
        /// Digital inputs menu label.
        /// </summary>
        DaLabel,
        /// <summary>
        /// Input-Output menu header.
        /// </summary>
        IoHeader,
        /// <summary>
        /// Collection element.
        /// </summary>
        Collection,
        /// <summary>
        /// Command button.
        /// </summary>
        Command
    }

    /// <summary>
    /// Content types.
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// Label.
        /// </summary>
        Label,
        /// <summary>
        /// Tooltip.
        /// </summary>
        Tooltip,
        /// <summary>
        /// Description.
        /// </summary>
        Description
    }
}
