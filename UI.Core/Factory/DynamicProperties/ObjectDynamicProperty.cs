/*
 * Holds an untyped Value and DefaultValue with change notification, both starting null.
 * Allowed-value checks and equality therefore rely on object.Equals of the stored objects.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class ObjectDynamicProperty : DynamicPropertyBase<object>
    {
        private object _value;
        private object _defaultValue;

        public override object Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public override object DefaultValue
        {
            get => _defaultValue;
            set => SetProperty(ref _defaultValue, value);
        }
    }
}
