/*
 * Holds the settings page's bindable state: the list of selectable cultures, the index of the
 * chosen one and an integer configuration-loading state.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using Jalterex.WPF.Base;

namespace FMB.Configurator.Settings
{
    public class SettingsModel : Model
    {
        private ObservableCollection<CultureInfo> _cultureInfos;
        private int _selectedCulture;
        private int _loadDefaultConfigurationState;

        public SettingsModel()
        {
            CultureInfos = new ObservableCollection<CultureInfo>();
        }

        public ObservableCollection<CultureInfo> CultureInfos
        {
            get { return _cultureInfos; }
            set { SetProperty(ref _cultureInfos, value); }
        }

        /// <summary>
        /// An index into CultureInfos, not a culture itself. SettingsViewModel converts it with
        /// IndexOf and ElementAtOrDefault, so it must follow the list's order.
        /// </summary>
        public int SelectedCulture
        {
            get { return _selectedCulture; }
            set { SetProperty(ref _selectedCulture, value); }
        }

        public int LoadDefaultConfigurationState
        {
            get { return _loadDefaultConfigurationState; }
            set { SetProperty(ref _loadDefaultConfigurationState, value); }
        }
    }
}
