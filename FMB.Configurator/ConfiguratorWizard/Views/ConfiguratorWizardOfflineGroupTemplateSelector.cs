using System.Windows;
using System.Windows.Controls;

namespace FMB.Configurator.ConfiguratorWizard.Views
{
    public class ConfiguratorWizardOfflineGroupTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ConfigDatatemplate { get; set; }
        public DataTemplate HomeDatatemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var configuration = item as OfflineConfigurationGroup;
            if (configuration == null) return base.SelectTemplate(item, container);

            return configuration.Type == null || configuration.Type.ToLower() != "home" ? ConfigDatatemplate : HomeDatatemplate;
        }
    }
}
