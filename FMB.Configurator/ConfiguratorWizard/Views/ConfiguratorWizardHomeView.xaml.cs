/*
 * Code-behind for the wizard home view; its constructor only loads the XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace FMB.Configurator.ConfiguratorWizard.Views
{
    /// <summary>
    /// Interaction logic for ConfiguratorWizardHomeView.xaml
    /// </summary>
    public partial class ConfiguratorWizardHomeView : UserControl
    {
        public ConfiguratorWizardHomeView()
        {
            InitializeComponent();
        }
    }

}
