/*
 * Maps a wizard view enum value to one of three data templates assigned to the selector's
 * properties.
 */
using System.Windows.Controls;
using System.Windows;
using UI.Core.Conventions;

namespace FMB.Configurator.ConfiguratorWizard
{
    public class ConfiguratorWizardTemplateSelector : DataTemplateSelector
    {
        public DataTemplate HomeDatatemplate { get; set; }
        public DataTemplate OfflineDatatemplate { get; set; }
        public DataTemplate OfflineGroupDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {

            // A null item has no view to map, so the base selector decides the template.
            if (item == null)
            {
               return base.SelectTemplate(item, container);
            }

            // The unboxing cast expects a boxed ConfiguratorWizardViewEnum; an item of another
            // type throws here.
            var view = (ConfiguratorWizardViewEnum)item;
            switch(view) {
                case ConfiguratorWizardViewEnum.Home:
                    return HomeDatatemplate;
                case ConfiguratorWizardViewEnum.Offline:
                    return OfflineDatatemplate;
                case ConfiguratorWizardViewEnum.OfflineGroup:
                    return OfflineGroupDataTemplate;
                // Any value without its own case falls back to the home template.
                default:
                    return HomeDatatemplate;
            }
        }

    }
}
