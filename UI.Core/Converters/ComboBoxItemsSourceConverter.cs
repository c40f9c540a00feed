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

            if (baseList == null)
                return itemsSource;

            int counter = 0;
            itemsSource.Add(new SelectableDynamicPropertyBase<int>() { Key = "", Value = counter });

            foreach (object obj in baseList)
            {
                counter++;

                if (obj != null)
                {
                    string value_text = obj.GetType().GetProperty("Id").GetValue(obj, null).ToString();
                    string key_text = obj.GetType().GetProperty("Value").GetValue(obj, null).ToString();

                    //Prevent empty spaces in the combobox when you're reading new data from the device
                    if (!string.IsNullOrEmpty(value_text) && !string.IsNullOrEmpty(key_text))
                    {
                        itemsSource.Add(new SelectableDynamicPropertyBase<int>()
                        {
                            Key = key_text,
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
