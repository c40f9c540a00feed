/*
 * Code-behind for the offline group wizard view; the constructor only loads the control's XAML
 * markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace FMB.Configurator.ConfiguratorWizard.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationWizardOfflineGroupView.xaml
    /// </summary>
    public partial class ConfigurationWizardOfflineGroupView : UserControl
    {
        public ConfigurationWizardOfflineGroupView()
        {
            InitializeComponent();
        }
    }

}
