/*
 * Validation rule for bound input that accepts null, empty text, or text made only of hexadecimal
 * digits in either case. Anything else fails with a message that repeats the input.
 */
using System.Text;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UI.Core.ValidationRules
{
    public class HexValidationRule : ValidationRule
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

            StringBuilder sb = new StringBuilder();

            // The anchored pattern checks the whole string, so "0A1f" passes while "0A 1f" or
            // "0x1f" fail; length is not limited.
            if (!Regex.IsMatch(inputValue, @"^[0-9a-fA-F]+$"))
            {
                sb.AppendLine(string.Format("{0} There are some invalid characters.", inputValue));
            }

            // The builder is empty exactly when no check failed, and that selects the valid
            // result.
            string message = sb.ToString();

            if (string.IsNullOrEmpty(message))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, message);
        } // Validate method ending.

        #endregion
    } // HexValidationRule class ending.
}
