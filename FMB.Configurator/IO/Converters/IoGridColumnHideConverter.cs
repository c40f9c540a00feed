/*
 * Computes a Visibility from a bound ObservableCollection<IoTrackItem>, with the converter
 * parameter naming a property of the items. The result is Visible as soon as one item has a
 * non-null value in that property. It is Collapsed otherwise, including for a null value, a null
 * parameter, a value of another type or an empty collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace FMB.Configurator.IO.Converters
{
    public class IoGridColumnHideConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            if (parameter == null)
            {
                return Visibility.Collapsed;
            }

            ObservableCollection<IoTrackItem> collection = value as ObservableCollection<IoTrackItem>;
            if (collection == null)
            {
                return Visibility.Collapsed;
            }
            
            foreach (IoTrackItem itemSource in collection)
            {
                // The name is matched against each item's runtime type. An unknown name is
                // skipped, so a misspelt parameter collapses the column.
                PropertyInfo itemTypeProperty = itemSource.GetType().GetProperty(parameter.ToString());
                if (itemTypeProperty == null)
                {
                    continue;
                }
                
                object propertyValue = itemTypeProperty.GetValue(itemSource, null);
                // Value-type properties such as IoId box to a non-null object, so they make any
                // non-empty collection Visible.
                if (propertyValue != null)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
