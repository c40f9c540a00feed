// Stand-in for the WPFLocalizeExtension library: looks a key up through the default provider in the current culture.
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions
{
    public static class LocExtension
    {
        public static T GetLocalizedValue<T>(string key)
        {
            var dictionary = LocalizeDictionary.Instance;
            var value = dictionary.DefaultProvider?.GetLocalizedObject(key, null, dictionary.Culture);
            return value is T typed ? typed : default(T);
        }
    }
}
