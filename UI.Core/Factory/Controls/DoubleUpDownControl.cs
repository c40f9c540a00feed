/*
 * Builds a labeled DoubleUpDown control from a UiControl entry: it first passes a parameter id and
 * the entry's Min and Max to InfoLocator.LocateSimpleInfo, then fills in the validation rule, the
 * generated property and the label from the entry.
 */
namespace UI.Core.Factory.Controls
{
    using UI.Core.Config;
    using UI.Core.Localization;
    using UI.Core.Conventions;

    public class DoubleUpDownControl : LabeledControlBase
    {
        public override ControlType ControlType => ControlType.DoubleUpDown;

        public static DoubleUpDownControl Create(UiControl uiControl)
        {
            InfoLocator.LocateSimpleInfo(uiControl.ParameterId, false, uiControl.Min, uiControl.Max);

            return new DoubleUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// The given parameterId, not uiControl.ParameterId, goes to LocateSimpleInfo, and the
        /// property is generated for it with the given default value.
        /// </summary>
        public static DoubleUpDownControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            InfoLocator.LocateSimpleInfo(parameterId, false, uiControl.Min, uiControl.Max);
            return new DoubleUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
