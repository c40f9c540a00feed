/*
 * Works out an equal width for each tab of the TabControl passed as the first binding value, minus
 * 2 units of margin; conversion goes one way only.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace UI.Core.Converters
{
    public class TabSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var control = values[0] as TabControl;
            if (control == null || control.Items.Count == 0)
            {
                return 0.0;
            }

            // For example, 300 units wide with 3 tabs gives 100 per tab and a result of 98; a
            // share of 1 or less gives 0.
            double width = control.ActualWidth / control.Items.Count;
            return width <= 1 ? 0 : width - 2;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
