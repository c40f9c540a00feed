/*
 * A string property whose Value and DefaultValue are cut to MaxLength characters on every set,
 * while null and empty strings pass through unchanged.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class StringDynamicProperty : DynamicPropertyBase<string>
    {
        private int _maxLength;
        private string _value;
        private string _defaultValue;

        public StringDynamicProperty(string value, int maxLength = 160)
        {
            // MaxLength is set first so the initial Value and DefaultValue are truncated against
            // it. Lowering MaxLength later does not shorten strings already stored.
            MaxLength = maxLength;
            Value = value;
            DefaultValue = value;
        }

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public sealed override string Value
        {
            get => _value;
            set
            {
                // With MaxLength 5, "abcdefgh" is stored as "abcde", and a string of exactly 5
                // characters is kept whole.
                if (!string.IsNullOrEmpty(value) && value.Length > MaxLength)
                {
                    var sub = value.Substring(0, MaxLength);
                    SetProperty(ref _value, sub);
                }
                else
                {
                    SetProperty(ref _value, value);
                }
            }
        }

        public sealed override string DefaultValue
        {
            get => _defaultValue;
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length > MaxLength)
                {
                    var sub = value.Substring(0, MaxLength);
                    SetProperty(ref _defaultValue, sub);
                }
                else
                {
                    SetProperty(ref _defaultValue, value);
                }
            }
        }
    }
}
