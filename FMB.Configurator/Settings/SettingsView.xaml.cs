/*
 * Code-behind for the settings view; the constructor only builds the XAML-declared layout through
 * InitializeComponent.
 */
#region usings

using System.Windows.Controls;

#endregion

namespace FMB.Configurator.Settings
{
    /// <summary>
    ///     Interaction logic for Settings.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
    

        public SettingsView()
        {
            InitializeComponent();
        }

    }
}
