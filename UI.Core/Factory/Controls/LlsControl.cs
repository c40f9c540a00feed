/*
 * View-model for the Lls control type: a generated property plus a label, with an Ids collection
 * that starts empty.
 */
using System.Collections.ObjectModel;
using UI.Core.Config;
using UI.Core.Conventions;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class LlsControl : ControlBase
    {
        #region Properties

        private ObservableCollection<int> _ids;
        public ObservableCollection<int> Ids
        {
            get { return _ids; }
            set { SetProperty(ref _ids, value, () => Ids); }
        }

        private LabelControl _labelControl;
        public LabelControl LabelControl
        {
            get { return _labelControl; }
            set { SetProperty(ref _labelControl, value, () => LabelControl); }
        }

        #endregion

        public override ControlType ControlType
        {
            get { return ControlType.Lls; }
        }

        public static LlsControl Create(UiControl uiControl)
        {
            // Only the id is passed to InfoLocator here, unlike IntegerUpDownControl, which also
            // passes false and the limits.
            InfoLocator.LocateSimpleInfo(uiControl.ParameterId);

            return new LlsControl
                {
                    Property = Generators.GenerateProperty(uiControl),
                    LabelControl = Controls.LabelControl.Create(uiControl),
                    Ids = new ObservableCollection<int>()
                };
        }
    }
}
