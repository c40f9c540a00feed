/*
 * A key/value pair with change notification that StateSwitchControl uses for each selectable
 * entry. Key holds the entry's localized text and Value its value.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using Jalterex.WPF.Base;

    public class SelectableDynamicPropertyBase<T> : Model
    {
        private string _key;
        private T _value;

        public string Key
        {
            get => _key;
            set => SetProperty(ref _key, value);
        }

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
    }
}
