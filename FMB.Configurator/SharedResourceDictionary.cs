/*
 * Lets many XAML resource dictionaries with the same Source share one loaded instance. The first
 * dictionary to set a given Uri loads it and registers itself in the process-wide static cache.
 * Later ones merge that cached instance instead of loading the file again.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace FMB.Configurator
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        public static Dictionary<Uri, ResourceDictionary> SharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        private Uri _sourceUri;

        public new Uri Source
        {
            get { return _sourceUri; }
            set
            {
                _sourceUri = value;
                if (!SharedDictionaries.ContainsKey(value))
                {
                    base.Source = value;
                    SharedDictionaries.Add(value, this);
                }
                else
                {
                    MergedDictionaries.Add(SharedDictionaries[value]);
                }
            }
        }
    }
}
