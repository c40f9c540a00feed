using System.Windows.Controls;
using System.Globalization;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Validation rule for an iButton id: up to 16 hexadecimal characters.
    /// </summary>
    public class IButtonValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputValue = value?.ToString();
            // The length check comes first and returns on its own, so a long id reports only its
            // length. Null and shorter values go to the hex rule.
            if (inputValue != null && inputValue.Length > 16)
            {
                return new ValidationResult(false, string.Format("{0} iButton id must be at most 16 characters. Current {1} characters", inputValue, inputValue.Length));
            }

            return new HexValidationRule().Validate(value, cultureInfo);
        }
    }
}
