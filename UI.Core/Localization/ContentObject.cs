using System.Globalization;
using Jalterex.WPF.Base;
using WPFLocalizeExtension.Extensions;

namespace UI.Core.Localization
{
    /// <summary>
    /// Localization keys and fallback text for one displayed item. Changing a key raises change
    /// notification through SetProperty.
    /// </summary>
    public class ContentObject: Model
    {
        private bool _localize;
        private string _primaryLocalizationKey;
        private string _secondaryLocalizationKey;
        private string _defaultValue;
        private string _units;
        public bool Localize
        {
            get => _localize;
            set => SetProperty(ref _localize, value);
        }
        public string PrimaryLocalizationKey
        {
            get => _primaryLocalizationKey;
            set => SetProperty(ref _primaryLocalizationKey, value);
        }
        public string SecondaryLocalizationKey
        {
            get => _secondaryLocalizationKey;
            set => SetProperty(ref _secondaryLocalizationKey, value);
        }
        public string DefaultValue
        {
            get => _defaultValue;
            set => SetProperty(ref _defaultValue, value);
        }
        public string Units
        {
            get => _units;
            set => SetProperty(ref _units, value);
        }

        /// <summary>
        /// Used for displaying content in ViewControl or most specific control
        /// </summary>
        public string LocalizationKey
        {
            get
            {
                // Only a null secondary key drops the suffix, and an empty one yields "Primary.".
                // For example, "Speed" and "Max" give "Speed.Max", and the tooltip key is then
                // "Speed.Max.Tooltip".
                if (SecondaryLocalizationKey == null)
                    return PrimaryLocalizationKey;

                return $"{PrimaryLocalizationKey}.{SecondaryLocalizationKey}";
            }
        }
        /// <summary>
        /// Used for displaying tooltip content in ViewControl or most specific control
        /// </summary>
        public string TooltipKey => $"{LocalizationKey}.Tooltip";
        /// <summary>
        /// Used for displaying description content in ViewControl or most specific control
        /// </summary>
        public string DescriptionKey => $"{LocalizationKey}.Description";

        /// <summary>
        /// Used for displaying localized value in ViewControl.
        /// In most cases, LocalizationKey is repeated over multiple languages
        /// This is why it is extracted to separate dictionary, to enable language switching. 
        /// </summary>
        public string LocalizedValue
        {
            get
            {
                // When Localize is false, the key itself is used as the display text.
                if (!Localize)
                {
                    return LocalizationKey;
                }

                var value = LocExtension.GetLocalizedValue<string>(LocalizationKey);
                // Units is treated as a key too. If there is no translation, the raw Units text is
                // shown.
                var units = LocExtension.GetLocalizedValue<string>(Units);
                
                // An empty lookup falls back to DefaultValue. For example, value "Speed" with
                // units "km/h" gives "Speed (km/h)", and empty units give "Speed" with no
                // parentheses.
                var localized = string.IsNullOrEmpty(value) ? DefaultValue : value;
                var localizedUnits = string.IsNullOrEmpty(units) ? Units : units;
                if (!string.IsNullOrEmpty(localizedUnits))
                    return $"{localized} ({localizedUnits})";

                return localized;
            }
        }
        /// <summary>
        /// Used for displaying localized tooltip in ViewControl.
        /// In most cases, LocalizationKey is repeated over multiple languages
        /// This is why it is extracted to separate dictionary, to enable language switching. 
        /// </summary>
        public string LocalizedTooltip
        {
            // A tooltip with no translation gives an empty string, never null.
            get
            {
                var value = LocExtension.GetLocalizedValue<string>(TooltipKey);
                if (!string.IsNullOrEmpty(value))
                    return value;

                return string.Empty;
            }
        }
        /// <summary>
        /// Used for displaying localized description in ViewControl.
        /// In most cases, LocalizationKey is repeated over multiple languages
        /// This is why it is extracted to separate dictionary, to enable language switching. 
        /// </summary>
        public string LocalizedDescription
        {
            get
            {
                // A description with no translation gives an empty string, never null.
                var value = LocExtension.GetLocalizedValue<string>(DescriptionKey);
                if (!string.IsNullOrEmpty(value))
                    return value;

                return string.Empty;
            }
        }

        public ContentObject(string primaryLocalizationKey, string secondaryLocalizationKey, string defaultValue, string units, bool localize = true)
        {
            PrimaryLocalizationKey = primaryLocalizationKey;
            SecondaryLocalizationKey = secondaryLocalizationKey;
            DefaultValue = defaultValue;
            Units = units;
            Localize = localize;
        }

        /// <summary>
        /// Integer keys are formatted with the invariant culture, so the key text does not depend
        /// on the user's culture.
        /// </summary>
        public ContentObject(int primaryLocalizationKey, string secondaryLocalizationKey, string defaultValue, string units, bool localize = true)
            : this(primaryLocalizationKey.ToString(CultureInfo.InvariantCulture), secondaryLocalizationKey, defaultValue, units, localize)
        {
        }

        public ContentObject(string primaryLocalizationKey, string secondaryLocalizationKey, int defaultValue, string units, bool localize = true)
            : this(primaryLocalizationKey, secondaryLocalizationKey, defaultValue.ToString(CultureInfo.InvariantCulture), units, localize)
        {
        }

        /// <summary>
        /// Sets only the primary key. Secondary key, default value and units stay null.
        /// </summary>
        public ContentObject(string primaryLocalizationKey, bool localize = true)
            : this(primaryLocalizationKey, null, null, null, localize)
        {
        }

        public ContentObject(int primaryLocalizationKey, bool localize = true)
            : this(primaryLocalizationKey.ToString(CultureInfo.InvariantCulture), null, null, null, localize)
        {
        }
    }
}
