// Stand-in for the WPFLocalizeExtension library (not served by any registry): the provider contract
// a localization source implements, with the key and event types it names.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace WPFLocalizeExtension.Providers
{
    public interface ILocalizationProvider
    {
        ObservableCollection<CultureInfo> AvailableCultures { get; }

        event ProviderChangedEventHandler ProviderChanged;

        event ProviderErrorEventHandler ProviderError;

        event ValueChangedEventHandler ValueChanged;

        FullyQualifiedResourceKeyBase GetFullyQualifiedResourceKey(string key, DependencyObject target);

        object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture);
    }

    public abstract class FullyQualifiedResourceKeyBase
    {
    }

    public class FQAssemblyDictionaryKey : FullyQualifiedResourceKeyBase
    {
        public FQAssemblyDictionaryKey(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public override string ToString()
        {
            // Gives the bare key here. The library's key also carries optional assembly and
            // dictionary names and puts them in front, joined by colons.
            return Key;
        }
    }

    public delegate void ProviderChangedEventHandler(object sender, EventArgs args);

    public delegate void ProviderErrorEventHandler(object sender, EventArgs args);

    public delegate void ValueChangedEventHandler(object sender, EventArgs args);
}
