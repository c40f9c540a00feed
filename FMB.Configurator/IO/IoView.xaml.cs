namespace FMB.Configurator.IO
{
    /// <summary>
    /// Represents main IO view.
    /// </summary>
    public partial class IoView
    {
        #region Public Methods
   
        /// <summary>
        /// Loads the layout defined in XAML, so it must run first.
        /// </summary>
        public IoView()
        {
            InitializeComponent();
        }
   
        #endregion
    }
}
