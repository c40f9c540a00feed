/*
 * View-model for a titled group of child controls laid out in one orientation; GenerateControls
 * fills Controls with the group's nested controls.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using UI.Core.Conventions;

namespace UI.Core.Factory.Controls
{
    public class GroupBoxControl : ControlBase
    {
        #region Properties

        private ObservableCollection<ControlBase> _controls;
        public ObservableCollection<ControlBase> Controls
        {
            get { return _controls; }
            // Every setter here goes through ControlBase.SetProperty with an expression naming the
            // property.
            set { SetProperty(ref _controls, value, () => Controls); }
        }
        private string _header;
        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value, () => Header); }
        }

        private Orientation _orientation;
        public Orientation Orientation
        {
            get { return _orientation; }
            set { SetProperty(ref _orientation, value, () => Orientation); }
        }

        #endregion

        public GroupBoxControl(string header, Orientation orientation)
        {
            Header = header;
            Orientation = orientation;
            // Starts with an empty collection so Controls is not null after construction;
            // GenerateControls replaces it right away with the generated children.
            Controls = new ObservableCollection<ControlBase>();
        }

        public override ControlType ControlType
        {
            get { return ControlType.GroupBox; }
        }
    }
}
