/*
 * Validates an operator number. Unlike the other rules, empty text fails, with a message naming
 * "0" as the default, and a lone "0" passes at once. Any other value may start with one plus sign,
 * must otherwise be digits only, and must not begin with zero; messages from both checks are
 * combined.
 */
using System.Text;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Validation rule for operator.
    /// </summary>
    public class OperatorValidationRule : ValidationRule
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

            StringBuilder sb = new StringBuilder();
            // Set for empty input so the zero and pattern checks add no second message after the
            // empty one.
            bool skipRegExpCheck = false;

            if (inputValue.Length == 0)
            {
                sb.AppendLine("Operator can't be empty. Default value is \"0\"");
                skipRegExpCheck = true;
            }

            if (inputValue.Length == 1)
            {
                int num = -1;
                // Only the single character "0" returns here. Other one-character values fall
                // through, so "5" passes the later checks and "a" fails the pattern.
                if (int.TryParse(inputValue, out num) && num == 0)
                {
                    return ValidationResult.ValidResult;
                }
            }

            if (!skipRegExpCheck)
            {
                // Tested on the raw text, so "+0123" passes this check because it starts with "+",
                // while "0123" fails it; "00" fails only here.
                if (inputValue.StartsWith("0"))
                {
                    sb.AppendLine(string.Format("{0} Operator can't start with zero.", inputValue));
                }

                if (!Regex.IsMatch(inputValue, @"^(\+?)[0-9]+$"))
                {
                    sb.AppendLine(string.Format("{0} Operator can consist from numbers only.", inputValue));
                }
            }

            string message = sb.ToString();

            if (string.IsNullOrEmpty(message))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, message);
        } // Validate method ending.

        #endregion
    } // OperatorValidationRule class ending.
}
