namespace UI.Core.MvvmBuilder.Interfaces
{
    /// <summary>
    /// Parameter interface. 
    /// </summary>
    internal interface IParameter
    {
        /// <summary>
        /// Parameter value.
        /// </summary>
        object Value { get; set; }
    }
}
