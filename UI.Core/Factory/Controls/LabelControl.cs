/*
 * Label view-model holding display text, units and the keys it was localized with. Create looks
 * each text up through WPFLocalizeExtension and falls back to the raw configuration text when the
 * lookup yields null or empty.
 */
using System.Windows.Controls;
using UI.Core.Config;
using UI.Core.Conventions;
using WPFLocalizeExtension.Extensions;

namespace UI.Core.Factory.Controls
{
    public class LabelControl : ControlBase
    {
        #region Properties

        private string _text;
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value, () => Text); }
        }

        private string _units;
        public string Units
        {
            get { return _units; }
            set { SetProperty(ref _units, value, () => Units); }
        }

        private object _localizationPrimaryKey;
        public object LocalizationPrimaryKey
        {
            get { return _localizationPrimaryKey; }
            set { SetProperty(ref _localizationPrimaryKey, value, () => LocalizationPrimaryKey); }
        }

        private object _localizationSecondaryKey;
        public object LocalizationSecondaryKey
        {
            get { return _localizationSecondaryKey; }
            set { SetProperty(ref _localizationSecondaryKey, value, () => LocalizationSecondaryKey); }
        }
        #endregion

        public override ControlType ControlType
        {
            get { return ControlType.Label; }
        }

        /// <summary>
        /// Joins the keys with a dot when a non-empty secondary key is set, and otherwise returns
        /// the primary key alone. Example: primary "42" with secondary "Low" gives "42.Low", while
        /// secondary "" gives "42". A null primary key throws on ToString in the second path.
        /// </summary>
        public string LocalizationKey
        {
            get
            {
                if (LocalizationSecondaryKey != null && !string.IsNullOrEmpty(LocalizationSecondaryKey.ToString()))
                {
                    return string.Format("{0}.{1}", LocalizationPrimaryKey, LocalizationSecondaryKey);
                }

                return LocalizationPrimaryKey.ToString();
            }
        }

        public static LabelControl Create(UiControl uiControl)
        {
            // The parameter id as text is the lookup key for the label. Units use their own text
            // as the key, so an untranslated unit shows unchanged.
            string label = LocExtension.GetLocalizedValue<string>(uiControl.ParameterId.ToString());
            string units = LocExtension.GetLocalizedValue<string>(uiControl.Units);

            return new LabelControl
                {
                    Text = string.IsNullOrEmpty(label) ? uiControl.Label : label,
                    Units = string.IsNullOrEmpty(units) ? uiControl.Units : units,
                    LocalizationPrimaryKey = uiControl.ParameterId.ToString()
                };

        }
        /// <summary>
        /// Builds a label from any key object. Units stays null, and defaultValue is shown when no
        /// localized text exists.
        /// </summary>
        public static LabelControl Create(object primaryLocalizationKey, string defaultValue)
        {
            string label = LocExtension.GetLocalizedValue<string>(primaryLocalizationKey.ToString());

            return new LabelControl
                {
                    Text = string.IsNullOrEmpty(label) ? defaultValue : label,
                    LocalizationPrimaryKey = primaryLocalizationKey.ToString()
                };

        }
    }
}
