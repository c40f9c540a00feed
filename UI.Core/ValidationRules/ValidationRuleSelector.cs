/*
 * Validates a bound value against a list of named rules. The names come from
 * ValidationRuleName.Name as a comma-separated string, and each recognised name creates and runs
 * its matching rule in list order. The first failing result is returned. Otherwise the result of
 * the last rule that ran is returned, or ValidResult when none ran.
 */
using System.Globalization;
using System.Windows.Controls;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Class that contains all validations rules
    /// </summary>
    public class ValidationRuleSelector : ValidationRule
    {
        /// <summary>
        /// Default <see cref="ValidationRuleSelector" />constructor. Set <code>ValidatesOnTargetUpdated</code> true if value in UI was updated
        /// </summary>
        public ValidationRuleSelector()
        {
            // Makes the binding run this rule when the target is updated from its source, so
            // values loaded into a control are checked before the user edits them.
            ValidatesOnTargetUpdated = true;
        }
        /// <inheritdoc />
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Returns if ValidationRuleName is null
            if (ValidationRuleName == null)
            {
                // With no rule name object, every value passes, so the selector can sit on
                // bindings that need no check.
                return ValidationResult.ValidResult;
            }

            // Returns if no type is initialize in ValidationRuleName
            if (string.IsNullOrEmpty(ValidationRuleName.Name))
            {
                return ValidationResult.ValidResult;
            }

            // All rules
            string[] types = ValidationRuleName.Name.Split(new[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            
            // Default value
            ValidationResult r = ValidationResult.ValidResult;
            // Example: "Pin4, hex" splits into "Pin4" and " hex", which run as pin4 and then hex.
            // If pin4 fails, its result is returned and hex is never run. An entry of only spaces
            // survives the split but trims to "" and falls to default.
            foreach (string type in types)
            {
                // Validate switch with rule type
                switch (type.Trim().ToLower())
                {
                    // Names are matched after trimming and lower-casing, so "HEX " selects this
                    // rule. Each call builds a new rule instance.
                    case "hex":
                        r = new HexValidationRule().Validate(value, cultureInfo);
                        break;
                    case "mac":
                        r = new MacValidationRule().Validate(value, cultureInfo);
                        break;
                    case "pin4":
                        r = new Pin4ValidationRule().Validate(value, cultureInfo);
                        break;
                    case "pin4optional":
                        r = new Pin4OptionalValidationRule().Validate(value, cultureInfo);
                        break;
                    case "pin8":
                        r = new Pin8ValidationRule().Validate(value, cultureInfo);
                        break;
                    case "pin4to8":
                        r = new Pin4to8ValidationRule().Validate(value, cultureInfo);
                        break;
                    case "pin4to8optional":
                        r = new Pin4to8OptionalValidationRule().Validate(value, cultureInfo);
                        break;
                    case "pin8optional":
                        r = new Pin8OptionalValidationRule().Validate(value, cultureInfo);
                        break;
                    case "ibutton":
                        r = new IButtonValidationRule().Validate(value, cultureInfo);
                        break;
                    case "phone":
                        r = new PhoneValidationRule().Validate(value, cultureInfo);
                        break;
                    case "operator":
                        r = new OperatorValidationRule().Validate(value, cultureInfo);
                        break;
                    // Unknown names skip the IsValid check and leave r unchanged. A list of only
                    // unknown names therefore yields ValidResult.
                    default:
                        continue;
                }

                // return the first broken rule. 
                if (!r.IsValid)
                    return r;
            }
            // the last rule
            return r;
        }

        /// <summary>
        /// Validation rule name
        /// </summary>
        public ValidationRuleName ValidationRuleName { get; set; }
    }
}
