/*
 * Holds the configurator wizard's state: the connected devices, the grouped offline
 * configurations, the offline configurations currently selected and a flag for showing refresh
 * progress. Every setter goes through the base Model's SetProperty and replaces the whole
 * collection reference rather than its contents.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jalterex.WPF.Base;
using UI.Core.Communication;
using UI.Core.Config;
using UI.Core.Conventions;

namespace FMB.Configurator.ConfiguratorWizard
{
    public class ConfiguratorWizardModel : Model
    {
        private ObservableCollection<ConnectedDevice> _connectedDevices;
        public ObservableCollection<ConnectedDevice> ConnectedDevices
        {
            get { return _connectedDevices; }
            set { SetProperty(ref _connectedDevices, value); }
        }

        private List<OfflineConfigurationGroup> _offlineConfigurations;
        public List<OfflineConfigurationGroup> OfflineConfigurations
        {
            get { return _offlineConfigurations; }
            set { SetProperty(ref _offlineConfigurations, value); }
        }

        /// <summary>
        /// The constructor does not set this field, so it stays null until a selection is assigned
        /// and readers must allow for that.
        /// </summary>
        private List<Configuration> _selectedOfflineConfigurations;

        public List<Configuration> SelectedOfflineConfigurations
        {
            get { return _selectedOfflineConfigurations;}
            set { SetProperty(ref _selectedOfflineConfigurations, value);
        }
        }

        private bool _showRefreshProgress;

        public bool ShowRefreshProgress
        {
            get { return _showRefreshProgress; }
            set { SetProperty(ref _showRefreshProgress, value); }
        }

        public ConfiguratorWizardModel()
        {
            // Both collections start empty rather than null, so callers can enumerate them at
            // once.
            ConnectedDevices = new ObservableCollection<ConnectedDevice>();
            OfflineConfigurations = new List<OfflineConfigurationGroup>();
        }



    }
}
