/*
 * Checks text bound to a MAC address field. Null or empty passes; otherwise the text must be
 * exactly 12 hexadecimal digits with no separators. Both checks run and their messages are joined
 * line by line, so one result can report both problems.
 */
using System.Text;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Validation rule for mac address.
    /// </summary>
    public class MacValidationRule : ValidationRule
    {
        #region Public methods.

        /// <summary>
        /// Validates value.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="cultureInfo">Culture info.</param>
        /// <returns>Validation result.</returns>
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

            // Counts characters, so "00:11:22:33:44:55" (17 characters) fails here and also fails
            // the hex pattern below because of the colons.
            if (inputValue.Length != 12)
            {
                sb.AppendLine(string.Format("{0} Mac address must be 12 characters.", inputValue));
            }

            if (!Regex.IsMatch(inputValue, @"^[0-9a-fA-F]+$"))
            {
                sb.AppendLine(string.Format("{0} Mac address has some invalid characters.", inputValue));
            }

            string message = sb.ToString();

            // AppendLine adds text only when a check fails, so an empty message means the value is
            // valid.
            if (string.IsNullOrEmpty(message))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, message);
        } // Validate method ending.

        #endregion
    } // MacValidationRule class ending.
}
