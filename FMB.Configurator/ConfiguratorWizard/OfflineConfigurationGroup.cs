/*
 * Bindable group of offline configurations tagged by a Type string, which the offline group
 * template selector reads to pick a template. Each setter passes the new value and its property
 * name to the base SetProperty.
 */
using System.Collections.ObjectModel;
using Jalterex.WPF.Base;
using UI.Core.Config;

namespace FMB.Configurator.ConfiguratorWizard
{
    public class OfflineConfigurationGroup : Model
    {
        private string _type;
        private ObservableCollection<Configuration> _offlineCollection;

        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, "Type"); }
        }
        public ObservableCollection<Configuration> OfflineCollection
        {
            get { return _offlineCollection; }
            set { SetProperty(ref _offlineCollection, value, "OfflineCollection"); }
        }
    }

}
