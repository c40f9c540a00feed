/*
 * Chooses how a connected-device item is drawn: the device template for a real device, the offline
 * template for the entry marked as offline.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Communication;

namespace FMB.Configurator.ConfiguratorWizard.Views
{
    public class ConfiguratorWizardHomeDatatemplateSelector : DataTemplateSelector
    {
        public DataTemplate DeviceDatatemplate { get; set; }
        public DataTemplate OfflineDatatemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null items and objects that are not a ConnectedDevice go to the base selector.
            if (item == null) return base.SelectTemplate(item, container);

            var connectedDevice = item as ConnectedDevice;
            if (connectedDevice == null) return base.SelectTemplate(item, container);
            
            // The match ignores case, so an Imei of "Offline" or "OFFLINE" selects
            // OfflineDatatemplate, and any other value selects DeviceDatatemplate.
            return connectedDevice.Imei.ToLower() != "offline" ? DeviceDatatemplate: OfflineDatatemplate;
        }
    }
}
