/*
 * Implements the WPFLocalizeExtension provider interface over per-culture XML folders. At
 * construction it scans the "Localization" folder under the application base directory and treats
 * each subfolder name as a culture name. It builds one LocalizationDictionary per subfolder whose
 * name CultureInfo accepts. Lookups pick the dictionary whose culture equals the requested one and
 * hand the key to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using FMB.Portation;
using log4net;
using Jalterex.Functional;
using WPFLocalizeExtension.Providers;

namespace UI.Core.Localization
{
    public class XmlLocalizationProvider : FrameworkElement, ILocalizationProvider
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string LocalizationDirectory = "Localization";
        private readonly ObservableCollection<LocalizationDictionary> _localizationDictionaries;

        public ObservableCollection<CultureInfo> AvailableCultures { get; set; }

        public string LocalizationRootDir
        {
            get
            {
                // Recomputed on each access from the application's base directory.
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LocalizationDirectory);
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event ProviderChangedEventHandler ProviderChanged = (sender, args) =>
        {
        };

        public event ProviderErrorEventHandler ProviderError = (sender, args) =>
        {
        };

        public event ValueChangedEventHandler ValueChanged = (sender, args) =>
        {
        };

        public XmlLocalizationProvider()
        {
            AvailableCultures = new ObservableCollection<CultureInfo>();
            _localizationDictionaries = new ObservableCollection<LocalizationDictionary>();

            // Without the folder, AvailableCultures stays empty and every lookup returns null.
            if (!Directory.Exists(LocalizationRootDir))
            {
                return;
            }

            var directoryPaths = Directory.GetDirectories(LocalizationRootDir);
            foreach (var directoryPath in directoryPaths)
            {
                var cultureFolderName = Path.GetFileName(directoryPath);
                if (string.IsNullOrEmpty(cultureFolderName))
                {
                    continue;
                }

                // Names CultureInfo rejects are skipped silently. The culture is added before its
                // dictionary loads, so an exception while reading that folder's files leaves the
                // culture listed without a dictionary.
                try
                {
                    var cultureInfo = new CultureInfo(cultureFolderName);
                    AvailableCultures.Add(cultureInfo);
                    _localizationDictionaries.Add(new LocalizationDictionary(cultureInfo, directoryPath));
                }
                catch (Exception)
                {
                }
            }
        }

        public FullyQualifiedResourceKeyBase GetFullyQualifiedResourceKey(string key, DependencyObject target)
        {
            // Wraps the plain key with no assembly or dictionary part.
            return new FQAssemblyDictionaryKey(key);
        }

        public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            // CultureInfo equality compares names, so a "de" folder does not serve a "de-DE"
            // request. No parent-culture fallback happens here.
            var localizationDictionary = _localizationDictionaries.FirstOrDefault(x => Equals(x.DictionaryCulture, culture));
            if (localizationDictionary == null)
            {
                Log.InfoFormat("Missing dictionary {0}", key);

                return null;
            }

            var localizedObject = localizationDictionary.GetLocalizedObject(key);
            return localizedObject;
        }
    }
}
