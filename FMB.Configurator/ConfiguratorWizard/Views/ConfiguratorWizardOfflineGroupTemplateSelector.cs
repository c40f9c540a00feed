/*
 * Picks a template for an OfflineConfigurationGroup from its Type string.
 */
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
            var group = item as OfflineConfigurationGroup;
            if (group == null) return base.SelectTemplate(item, container);

            // A null Type is handled like any non-home type and gets ConfigDatatemplate; only
            // "home", in any letter case, gives HomeDatatemplate.
            return group.Type == null || group.Type.ToLower() != "home" ? ConfigDatatemplate : HomeDatatemplate;
        }
    }
}
