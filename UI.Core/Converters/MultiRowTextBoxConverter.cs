/*
 * Turns a collection of StringDynamicProperty items into an editable collection of their string
 * values, and turns it back again. Convert stores the source collection in a field, and
 * ConvertBack reads that field to rebuild the properties. ConvertBack therefore needs an earlier
 * Convert call on the same converter instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Converters
{
    public class MultiRowTextBoxConverter : IValueConverter
    {
        /// <summary>
        /// Holds the last collection passed to Convert; ConvertBack takes MaxLength and Id from it
        /// by position.
        /// </summary>
        private ObservableCollection<StringDynamicProperty> _stringDynamicProperty;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            ObservableCollection<StringDynamicProperty> stringDynamicProperty = 
                (ObservableCollection<StringDynamicProperty>)value;
            _stringDynamicProperty = stringDynamicProperty;
            ObservableCollection<string> strings = new ObservableCollection<string>();
            foreach (StringDynamicProperty property in stringDynamicProperty)
            {
                strings.Add(property.Value);
            }
            return strings;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            ObservableCollection<string> texts =
                (ObservableCollection<string>)value;
            ObservableCollection<StringDynamicProperty> properties = new ObservableCollection<StringDynamicProperty>();
            int i = 0;
            // The loop runs over the stored items, not the incoming texts. With three stored items
            // and three texts, item i gets texts[i] plus the stored MaxLength and Id. Extra texts
            // are dropped, and fewer texts than stored items makes the indexer throw.
            foreach (StringDynamicProperty property in _stringDynamicProperty)
            {
                properties.Add(new StringDynamicProperty(texts[i], property.MaxLength){Id = property.Id});
                i++;
            }
            return properties;
        }
    }
}
