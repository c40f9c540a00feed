/*
 * Adds a label control, as a change-notifying property, to the control base.
 */
namespace UI.Core.Factory.Controls
{
    public abstract class LabeledControlBase : ControlBase
    {
        #region LabelControl
        private LabelControl _labelControl;

        public LabelControl LabelControl
        {
            get => _labelControl; set => SetProperty(ref _labelControl, value);
        }
        #endregion
    }
}
