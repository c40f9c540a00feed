/*
 * Maps a ConfigurationType value to one of three templates, so the status area shows a not-set,
 * online or offline layout.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Conventions;

namespace FMB.Configurator.ConnectedDeviceStatus
{
    public class ConnectedDeviceStatusTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NotSetTemplate { get; set; }
        public DataTemplate OnlineTemplate { get; set; }
        public DataTemplate OfflineTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return NotSetTemplate;
            // The item must be the boxed enum itself. A null item and any value outside the three
            // named members both give NotSetTemplate.
            var configurationType = (ConfigurationType)item;
            switch (configurationType)
            {
                case ConfigurationType.NotSet:
                    return NotSetTemplate;
                case ConfigurationType.Online:
                    return OnlineTemplate;
                case ConfigurationType.Offline:
                    return OfflineTemplate;
                default:
                    return NotSetTemplate;
            }
        }
    }
}
