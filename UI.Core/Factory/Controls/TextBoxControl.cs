/*
 * Builds a labeled text box from a UiControl entry, carrying over the entry's text wrapping mode,
 * validation rule, generated property and label. Each factory first passes the parameter id to
 * InfoLocator.LocateSimpleInfo, without the min/max range the DoubleUpDown factory passes.
 */
namespace UI.Core.Factory.Controls
{
    using System.Windows;
    using UI.Core.Config;
    using UI.Core.Conventions;
    using UI.Core.Localization;

    public class TextBoxControl : LabeledControlBase
    {
        private TextWrapping _wrap;

        public TextBoxControl()
        {
            // Starts as NoWrap, and both Create overloads then overwrite it with
            // uiControl.TextWrap.
            Wrap = TextWrapping.NoWrap;
        }

        public override ControlType ControlType => ControlType.TextBox;

        public TextWrapping Wrap
        {
            get => _wrap;
            set => SetProperty(ref _wrap, value);
        }

        public static TextBoxControl Create(UiControl uiControl)
        {
            InfoLocator.LocateSimpleInfo(uiControl.ParameterId);

            return new TextBoxControl
            {
                Wrap = uiControl.TextWrap,
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// The given parameterId and defaultValue are used for locating and generating the property
        /// in place of the entry's ParameterId.
        /// </summary>
        public static TextBoxControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            InfoLocator.LocateSimpleInfo(parameterId);

            return new TextBoxControl
            {
                Wrap = uiControl.TextWrap,
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
