/*
 * Stores a bool Value and DefaultValue in plain fields with change notification. With no
 * constructor, both start false and AllowedValues starts empty.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class BooleanDynamicProperty : DynamicPropertyBase<bool>
    {
        private bool _value;
        private bool _defaultValue;

        public override bool Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public override bool DefaultValue
        {
            get => _defaultValue;
            set => SetProperty(ref _defaultValue, value);
        }
    }
}
