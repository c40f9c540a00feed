using System.Windows.Controls;
using System.Globalization;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Validation rule for keyword. Must be at least 4 characters.
    /// </summary>
    public class KeywordValidationRule : ValidationRule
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

            // Empty text is allowed, so the field can be left blank; only 1 to 3 characters fail.
            // Length counts every character, so four spaces pass.
            if ((inputValue.Length < 4) && (inputValue.Length != 0))
            {
                return new ValidationResult(false, "Keyword is too short.");
            }

            return ValidationResult.ValidResult;
        } // Validate method ending.

        #endregion
    } // KeywordValidationRule class ending.
}
