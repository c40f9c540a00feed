/*
 * Validates a phone number. Null or empty passes; otherwise the text may begin with one plus sign,
 * must be digits otherwise, and must not start with "00". Both checks run, and every failure adds
 * a line to the message.
 */
using System.Text;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Validation rule for phone number.
    /// </summary>
    public class PhoneValidationRule : ValidationRule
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

            // Only a double zero is refused, so "0123" passes, while "0012" fails here even though
            // it matches the digit pattern.
            if (inputValue.StartsWith("00"))
            {
                sb.AppendLine(string.Format("{0} Phone can't start with \"00\".", inputValue));
            }

            // No spaces, dashes or brackets are allowed. "+" is accepted once and only at the
            // start, so "+12" passes and "1+2" fails.
            if (!Regex.IsMatch(inputValue, @"^(\+?)[0-9]+$"))
            {
                sb.AppendLine(string.Format("{0} Phone can consist from numbers only.", inputValue));
            }

            string message = sb.ToString();

            if (string.IsNullOrEmpty(message))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, message);
        } // Validate method ending.

        #endregion
    } // PhoneValidationRule class ending.
}
