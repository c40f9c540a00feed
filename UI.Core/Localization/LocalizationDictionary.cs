/*
 * Loads every XML file in one culture folder as a LocalizationRoot and answers string lookups by
 * dotted key. SearchKey parses the key. Its first segment selects a Parameter by Id across all
 * loaded roots, and the rest chooses the parameter's label, tooltip or description, or an option's
 * label or tooltip. Any key it cannot resolve returns null. XmlLocalizationProvider creates one
 * instance per culture folder.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using FMB.Portation;
using Jalterex.Functional;
using Jalterex.WPF.Base;

namespace UI.Core.Localization
{
    internal class LocalizationDictionary : Model
    {
        /// <summary>
        /// Roots are kept in the order Directory.GetFiles returns the files. A root is added only
        /// through the OnSuccess callback of its deserialization result.
        /// </summary>
        public readonly ObservableCollection<LocalizationRoot> _localizationRoots;
        private CultureInfo _dictionaryCulture;
        private string _localizationDir;

        public LocalizationDictionary(CultureInfo culture, string localizationDir)
        {
            _localizationRoots = new ObservableCollection<LocalizationRoot>();

            // With a null culture or empty directory the instance stays empty and
            // DictionaryCulture stays null, so every lookup on it returns null.
            if (string.IsNullOrEmpty(localizationDir)
                || culture == null)
            {
                return;
            }

            DictionaryCulture = culture;
            LocalizationDir = localizationDir;

            var xmlFiles = Directory.GetFiles(LocalizationDir, "*.xml");
            foreach (var xmlFile in xmlFiles)
            {
                var result = FileStore.Instance.XmlDeserialize<LocalizationRoot>(xmlFile, false);
                result.OnSuccess(localizationRoot =>
                {
                    _localizationRoots.Add(localizationRoot);
                });
            }
        }

        public CultureInfo DictionaryCulture
        {
            get { return _dictionaryCulture; }
            set { SetProperty(ref _dictionaryCulture, value); }
        }

        public string LocalizationDir
        {
            get { return _localizationDir; }
            set { SetProperty(ref _localizationDir, value); }
        }

        public object GetLocalizedObject(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            var localizationRoot = _localizationRoots.FirstOrDefault();
            if (localizationRoot == null)
            {
                return null;
            }

            var searchKey = new SearchKey(key);

            // The first parameter with a matching Id across all roots wins, so a duplicate Id in a
            // later file is ignored. Matching ignores case under the current culture.
            var parameter = _localizationRoots.SelectMany(x => x.Parameters).FirstOrDefault(x => string.Equals(x.Id, searchKey.PrimaryKey, System.StringComparison.CurrentCultureIgnoreCase));
            if (parameter == null)
            {
                return null;
            }

            // A single-segment key such as "12" returns the parameter label.
            if (searchKey.HaveParams == false)
            {
                return parameter.Label;
            }

            // "12.Tooltip" and "12.Description" reach these branches because SearchKey treats "12"
            // before the content word as a numeric parameter.
            if (searchKey.ContentType == ContentType.Tooltip && searchKey.ParameterType == ParameterType.Parameter)
            {
                return parameter.Tooltip;
            }

            if (searchKey.ContentType == ContentType.Description && searchKey.ParameterType == ParameterType.Parameter)
            {
                return parameter.Description;
            }

            // The option is matched on the second segment. For "12.3" that is option value "3".
            var option = parameter.Options.FirstOrDefault(x => string.Equals(x.Value, searchKey.SecondaryKey, System.StringComparison.CurrentCultureIgnoreCase));
            // Prefix keys such as "Menu.File" or "Group.X.Tooltip" return the option's label or
            // tooltip. A Description ending on these keys gives null.
            if (searchKey.ParameterType != ParameterType.Parameter && searchKey.ParameterType != ParameterType.Collection)
            {
                string label = null;
                if (option != null)
                {
                    if (searchKey.ContentType == ContentType.Label)
                    {
                        label = option.Label;
                    }
                    else if (searchKey.ContentType == ContentType.Tooltip)
                    {
                        label = option.Tooltip;
                    }
                }

                return label;
            }

            // Numeric keys like "12.3" and collection keys like "12.3.Modes" land here.
            // Description requests skip this block and fall through to null.
            if(searchKey.ParameterType == ParameterType.Collection || searchKey.ParameterType == ParameterType.Parameter)
            {
                if(searchKey.ContentType != ContentType.Description)
                {
                    string label = null;
                    if (option != null)
                    {
                        switch (searchKey.ContentType)
                        {
                            case ContentType.Label:
                                label = option.Label;
                                break;
                            case ContentType.Tooltip:
                                label = option.Tooltip;
                                break;
                        }
                    }

                    // When the parameter's own option has no text, the lookup retries under the
                    // parameter named by CollectionKey. For "12.3.Modes" that is parameter
                    // "Modes", option "3". This comparison uses the invariant culture.
                    if (string.IsNullOrEmpty(label))
                    {
                        var param = _localizationRoots.SelectMany(x => x.Parameters).FirstOrDefault(x => string.Equals(x.Id, searchKey.CollectionKey, System.StringComparison.InvariantCultureIgnoreCase));
                        if (param != null)
                        {
                            var localOption = param.Options.FirstOrDefault(x => string.Equals(x.Value, searchKey.SecondaryKey, System.StringComparison.InvariantCultureIgnoreCase));
                            if (localOption != null)
                            {
                                switch (searchKey.ContentType)
                                {
                                    case ContentType.Label:
                                        label = localOption.Label;
                                        break;
                                    case ContentType.Tooltip:
                                        label = localOption.Tooltip;
                                        break;
                                }
                            }
                        }
                    }

                    return label;
                }
            }

            return null;
        }
    }
}
