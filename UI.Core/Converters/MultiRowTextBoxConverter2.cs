/*
 * Maps any list to a collection of strings for editing, and parses the edited strings back into a
 * new list of the binding's target type.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace UI.Core.Converters
{
    public class MultiRowTextBoxConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            IList list = (IList)value;
            ObservableCollection<string> strings = new ObservableCollection<string>();
            foreach (object o in list)
            {
                
                // Null items become empty strings, so the string collection keeps the same count
                // and order as the source list.
                strings.Add(o != null ? o.ToString() : string.Empty);
            }
            return strings;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            ObservableCollection<string> strings = (ObservableCollection<string>)value;
            // targetType must be a generic list type with a parameterless constructor. For
            // List<int> the element type is int, and each text is converted to it through
            // Helpers.TypeConverter.Convert before it is added.
            Type genericType = targetType.GetGenericArguments().First();
            IList list = (IList)Activator.CreateInstance(targetType);
            foreach (string text in strings)
            {
                var convertedObject = Helpers.TypeConverter.Convert(genericType, text);
                list.Add(convertedObject);
            }
            return list;
        }
    }
}
