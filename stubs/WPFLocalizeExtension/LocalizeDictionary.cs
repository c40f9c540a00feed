// Stand-in for the WPFLocalizeExtension library: the current culture and the provider that localizes keys.
using System.Globalization;
using WPFLocalizeExtension.Providers;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public ILocalizationProvider DefaultProvider { get; set; }

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;
    }
}
