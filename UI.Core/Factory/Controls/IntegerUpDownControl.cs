/*
 * Builds an up-down control view-model that pairs a generated numeric property with a label and a
 * validation rule. It first passes the id, false and the description's limits to
 * InfoLocator.LocateSimpleInfo.
 */
using UI.Core.Conventions;
using UI.Core.Config;
using UI.Core.Localization;
namespace UI.Core.Factory.Controls
{
    public class IntegerUpDownControl : LabeledControlBase
    {
        public override ControlType ControlType
        {
            get { return ControlType.DoubleUpDown; }
        }

        public static IntegerUpDownControl Create(UiControl uiControl)
        {
            InfoLocator.LocateSimpleInfo(uiControl.ParameterId, false, uiControl.Min, uiControl.Max);

            return new IntegerUpDownControl
                {
                    ValidationRule = uiControl.Validate,
                    Property = Generators.GenerateProperty(uiControl),
                    LabelControl = Controls.LabelControl.Create(uiControl)
                };
        }

        /// <summary>
        /// Initializer order matters: GenerateProperty with parameterId rewrites
        /// uiControl.ParameterId before LabelControl.Create reads it, so the label is looked up
        /// under parameterId as well.
        /// </summary>
        public static IntegerUpDownControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            InfoLocator.LocateSimpleInfo(parameterId, false, uiControl.Min, uiControl.Max);

            return new IntegerUpDownControl
                {
                    ValidationRule = uiControl.Validate,
                    Property = Generators.GenerateProperty(parameterId, uiControl, defaultValue),
                    LabelControl = Controls.LabelControl.Create(uiControl)
                };
        }
    }
}
