/*
 * Code-behind for the offline wizard view; the constructor does nothing beyond loading its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace FMB.Configurator.ConfiguratorWizard.Views
{
    /// <summary>
    /// Interaction logic for ConfiguratorWizardOfflineView.xaml
    /// </summary>
    public partial class ConfiguratorWizardOfflineView : UserControl
    {
        public ConfiguratorWizardOfflineView()
        {
            InitializeComponent();
        }
    }

}
