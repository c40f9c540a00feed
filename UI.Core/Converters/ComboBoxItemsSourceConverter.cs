/*
 * Turns a bound list into combo box entries, reading each item's Id and Value properties by
 * reflection. The first entry is always a blank placeholder with Value 0. Each later entry's Value
 * is the item's 1-based position in the source list, so a selected Value of n points back to index
 * n - 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using UI.Core.Factory.DynamicProperties;
#pragma warning disable 1591

namespace UI.Core.Converters
{
    public class ComboBoxItemsSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemsSource = new ObservableCollection<SelectableDynamicPropertyBase<int>>();

            IList baseList = value as IList;

            // A value that is not an IList yields an empty collection, without even the blank
            // entry.
            if (baseList == null)
                return itemsSource;

            int counter = 0;
            itemsSource.Add(new SelectableDynamicPropertyBase<int>() { Key = "", Value = counter });

            foreach (object item in baseList)
            {
                // The counter advances for every item, including null or skipped ones, so
                // positions stay aligned with the source. For example, items A, null and C give
                // Values 1 and 3.
                counter++;

                if (item != null)
                {
                    // Every non-null item needs public Id and Value properties whose values are
                    // not null, since both results are dereferenced before the emptiness check.
                    string idText = item.GetType().GetProperty("Id").GetValue(item, null).ToString();
                    string valueText = item.GetType().GetProperty("Value").GetValue(item, null).ToString();

                    //Prevent empty spaces in the combobox when you're reading new data from the device
                    if (!string.IsNullOrEmpty(idText) && !string.IsNullOrEmpty(valueText))
                    {
                        itemsSource.Add(new SelectableDynamicPropertyBase<int>()
                        {
                            Key = valueText,
                            Value = counter
                        });
                    }
                }
            }

            return itemsSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
