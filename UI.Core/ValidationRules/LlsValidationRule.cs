/*
 * Accepts null or empty input; otherwise the input must be a whole integer from 0 to 254
 * inclusive. Non-numbers and out-of-range values get separate messages.
 */
using System.Windows.Controls;
using System.Globalization;

namespace UI.Core.ValidationRules
{
    public class LlsValidationRule : ValidationRule
    {
        #region Public methods.

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return ValidationResult.ValidResult;
            }

            string inputValue = value.ToString();

            if (string.IsNullOrEmpty(inputValue))
            {
                return ValidationResult.ValidResult;
            }

            int intValue = 0;
            // Decimals and values beyond the int range fail to parse, so "3.5" or "99999999999"
            // get the number message rather than the range message.
            if(!int.TryParse(inputValue, out intValue))
            {
                return new ValidationResult(false, "Value must be a number");
            }

            if (intValue < 0 || intValue > 254)
            {
                return new ValidationResult(false, "Value must be between 0 and 254");
            }

            return ValidationResult.ValidResult;
        } // Validate method ending.

        #endregion
    } // LlsValidationRule class ending.
}
