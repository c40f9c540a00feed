/*
 * Code-behind for the IButton view; the constructor loads the view's XAML-defined layout.
 */
using UI.Core.Config;

namespace FMB.Configurator.IButton
{
    /// <summary>
    /// Represents IButtonView.
    /// </summary>
    public partial class IButtonView
    {
        #region Methods

        public IButtonView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
