/*
 * Code-behind for the wizard view, which only loads its markup at construction.
 */
using System.Windows.Controls;

namespace FMB.Configurator.ConfiguratorWizard
{
    public partial class ConfiguratorWizardView : UserControl
    {
        public ConfiguratorWizardView()
        {
            InitializeComponent();
        }
    }
}
