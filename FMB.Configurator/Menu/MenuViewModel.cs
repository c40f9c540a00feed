/*
 * Keeps two observable menu lists, one constant and one generated, and tracks which entry is
 * selected. Entries get a localized caption and tooltip when added. Both the click command and
 * SelectFirstVisibleItem pass a caption to one selection routine. That routine clears every flag,
 * marks the matching entries and raises the selection event. Device-dependent generated entries
 * can be hidden, after which selection moves to the first visible generated entry.
 */
using System.Collections.ObjectModel;
using System.Linq;
using FMB.Configurator.Events;
using Jalterex.WPF.Base;
using UI.Core.Localization;

namespace FMB.Configurator.Menu
{
    public class MenuViewModel : ViewModel
    {
        private ObservableCollection<MenuItem> _generatedMenuItems;
        private ObservableCollection<MenuItem> _constantMenuItems;
        private RelayCommand<string> _onItemClickCommand;
        private int _selectedIndex;
        private MenuItem _selectedGeneratedMenuItem;
        private MenuItem _selectedConstantMenuItem;

        public RelayCommand<string> OnItemClickCommand
        {
            get { return _onItemClickCommand; }
            set { SetProperty(ref _onItemClickCommand, value); }
        }

        /// <summary>
        /// Starts as an empty delegate so SelectItem can invoke it without a null check when no
        /// handler has subscribed.
        /// </summary>
        SelectedMenuEventHandler _selectedMenuItemChanged = delegate { };

        public MenuViewModel()
        {
            GeneratedMenuItems = new ObservableCollection<MenuItem>();
            ConstantMenuItems = new ObservableCollection<MenuItem>();
            // The click command passes the clicked entry's caption straight to SelectItem.
            OnItemClickCommand = new RelayCommand<string>(SelectItem);
        }

        /// <summary>
        /// Matching is by caption only. If no entry matches, every entry ends up deselected and no
        /// event is raised. If both lists hold the caption, both entries are marked and the event
        /// fires twice, constant first, then generated.
        /// </summary>
        private void SelectItem(string caption)
        {
            // Clearing both lists first means a previous selection in either list does not stay
            // marked.
            ConstantMenuItems.ToList().ForEach(item => item.IsSelected = false);
            GeneratedMenuItems.ToList().ForEach(item => item.IsSelected = false);
            // With duplicate captions in one list, FirstOrDefault picks only the earliest entry.
            var selectedConstantItem = ConstantMenuItems.FirstOrDefault(x => x.Caption == caption);
            if (selectedConstantItem != null)
            {
                selectedConstantItem.IsSelected = true;
                _selectedMenuItemChanged(this, new SelectedMenuEventArgs(selectedConstantItem, MenuType.Constant));
            }

            var selectedGeneratedItem = GeneratedMenuItems.FirstOrDefault(x => x.Caption == caption);
            if (selectedGeneratedItem != null)
            {
                selectedGeneratedItem.IsSelected = true;
                _selectedMenuItemChanged(this, new SelectedMenuEventArgs(selectedGeneratedItem, MenuType.Generated));
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { SetProperty(ref _selectedIndex, value); }
        }

        public ObservableCollection<MenuItem> GeneratedMenuItems
        {
            get { return _generatedMenuItems; }
            set { SetProperty(ref _generatedMenuItems, value); }
        }

        public MenuItem SelectedGeneratedMenuItem
        {
            get { return _selectedGeneratedMenuItem; }
            set { SetProperty(ref _selectedGeneratedMenuItem, value); }
        }

        public ObservableCollection<MenuItem> ConstantMenuItems
        {
            get { return _constantMenuItems; }
            set { SetProperty(ref _constantMenuItems, value); }
        }

        public MenuItem SelectedConstantMenuItem
        {
            get { return _selectedConstantMenuItem; }
            set { SetProperty(ref _selectedConstantMenuItem, value); }
        }

        public event SelectedMenuEventHandler SelectedMenuItemChanged
        {
            add { _selectedMenuItemChanged += value; }
            remove { _selectedMenuItemChanged -= value; }
        }

        public void AddMenuItem(string name, string localizationKey, ViewModel viewModel, MenuType menuType, bool visible = true, DependOn dependOn = DependOn.Configuration)
        {
            // The key is lowercased before lookup under the "menu" section, so "Status" and
            // "status" resolve to the same localized text.
            var localizedText = new ContentObject("menu", localizationKey.ToLower(), name, null, true);

            // A menu type other than Constant or Generated adds nothing.
            switch (menuType)
            {
                case MenuType.Constant:
                    ConstantMenuItems.Add(new MenuItem(localizedText.LocalizedValue, localizedText.LocalizedTooltip, viewModel, visible, dependOn));
                    break;
                case MenuType.Generated:
                    GeneratedMenuItems.Add(new MenuItem(localizedText.LocalizedValue, localizedText.LocalizedTooltip, viewModel, visible, dependOn));
                    break;
            }
        }

        /// <summary>
        /// Only generated entries whose DependOn is Device are hidden and deselected; constant
        /// entries are left alone.
        /// </summary>
        public void DisableDeviceDependent()
        {
            foreach (var menuItem in GeneratedMenuItems)
            {
                if (menuItem.DependOn == DependOn.Device)
                {
                    menuItem.Visible = false;
                    menuItem.IsSelected = false;
                }
            }

            // Moves selection off the hidden entries. If no generated entry stays visible, nothing
            // new is selected and no event fires.
            SelectFirstVisibleItem();
        }

        public void SelectFirstVisibleItem()
        {
            // For example, with A hidden and B and C visible, B is chosen. Selection still goes by
            // caption, so a constant entry with B's caption is marked too.
            var firstVisibleItem = GeneratedMenuItems.FirstOrDefault(x => x.Visible);
            if (firstVisibleItem != null)
                SelectItem(firstVisibleItem.Caption);
        }

        public void ResetGeneratedMenu()
        {
            // Only the generated list is emptied; constant entries and the Selected… properties
            // are not changed.
            GeneratedMenuItems.Clear();
        }
    }
}
