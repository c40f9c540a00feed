/*
 * Code-behind for the offline security view; the constructor only builds the XAML-declared layout
 * through InitializeComponent.
 */
#region usings

using System.Windows.Controls;

#endregion

namespace FMB.Configurator.SecurityOffline
{
    /// <summary>
    ///     Interaction logic for OfflineSecurityView.xaml
    /// </summary>
    public partial class OfflineSecurityView : UserControl
    {
        public OfflineSecurityView()
        {
            InitializeComponent();
        }
    }
}
