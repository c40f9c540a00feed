/*
 * Picks a template for a single Configuration: HomeDatatemplate when HwVersion is "home" in any
 * letter case, otherwise ConfigDatatemplate.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Config;

namespace FMB.Configurator.ConfiguratorWizard.Views
{
    public class ConfiguratorWizardOfflineDatatemplateSelector : DataTemplateSelector
    {
        public DataTemplate ConfigDatatemplate { get; set; }
        public DataTemplate HomeDatatemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return base.SelectTemplate(item, container);
            var configuration = item as Configuration;
            // Null items and objects that are not a Configuration fall back to the base selector.
            if (configuration == null) return base.SelectTemplate(item, container);

            return configuration.HwVersion.ToLower() != "home" ? ConfigDatatemplate : HomeDatatemplate;
        }
    }
}
