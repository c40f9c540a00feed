/*
 * Holds the data of one menu entry: caption, tool tip, the view model it carries, its visibility
 * and a DependOn value, plus a selection flag. The constructor sets everything except IsSelected,
 * which starts false, and every setter goes through SetProperty.
 */
using Jalterex.WPF.Base;

namespace FMB.Configurator.Menu
{
    /// <summary>
    /// Holds necessary data for representing menu items.
    /// </summary>
    public class MenuItem : Model
    {
        public MenuItem(string caption, string toolTip, ViewModel viewModel, bool visible, DependOn dependOn)
        {
            // The assignments use the properties, so they run through SetProperty like any later
            // change.
            Caption = caption;
            ToolTip = toolTip;
            ViewModel = viewModel;
            Visible = visible;
            DependOn = dependOn;
        }

        #region Public variables

        private string _caption;

        public string Caption
        {
            get { return _caption; }
            set { SetProperty(ref _caption, value); }
        }

        private string _toolTip;

        public string ToolTip
        {
            get { return _toolTip; }
            set { SetProperty(ref _toolTip, value); }
        }

        private ViewModel _viewModel;

        public ViewModel ViewModel
        {
            get { return _viewModel; }
            set { SetProperty(ref _viewModel, value); }
        }

        private bool _isSelected;

        /// <summary>
        /// Not a constructor argument; it changes only through this setter.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        private bool _visible;

        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value); }
        }

        private DependOn _dependOn;

        public DependOn DependOn
        {
            get { return _dependOn; }
            set { SetProperty(ref _dependOn, value); }
        }

        #endregion
    }
}
