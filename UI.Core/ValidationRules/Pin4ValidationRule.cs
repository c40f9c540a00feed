/*
 * Validates a required four-digit PIN. Null passes, but empty text fails both the length check and
 * the digit check, since the pattern needs at least one digit. Each failing check appends a line,
 * and all lines are returned together.
 */
using System.Text;
using System.Linq;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Validation rule for PIN, which should consists of four numbers.
    /// </summary>
    public class Pin4ValidationRule : ValidationRule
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

            // Empty text reports "Current 0 characters"; "12345" fails here yet passes the digit
            // check.
            if (inputValue.Length != 4)
            {
                sb.AppendLine(string.Format("{0} Pin must be 4 characters. Current {1} characters", inputValue, inputValue.Length));
            }

            Regex digitChecker = new Regex(@"^[0-9]+$");
            // For empty text the pattern fails but no character is listed, so the message ends
            // with ": .".
            if (!digitChecker.IsMatch(inputValue))
            {
                // Each character is tested alone against the same pattern; "12x4" lists "x".
                char[] invalidCharacters = inputValue.Where(c => !digitChecker.IsMatch(c.ToString())).ToArray();
                string invalidCharactersString = string.Join(",", invalidCharacters);
                sb.AppendLine(string.Format("{0} Pin has some invalid characters: {1}.", inputValue, invalidCharactersString));
            }

            string message = sb.ToString();

            if (string.IsNullOrEmpty(message))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, message);
        } // Validate method ending.

        #endregion
    } // Pin4ValidationRule class ending.
}
