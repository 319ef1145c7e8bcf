/*
 * Converts a nullable flag into button text for WPF bindings. Null shows a dash placeholder, true
 * shows the second label, and false or any non-bool value shows the first label. Conversion is
 * one-way, because ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Privovex.Market
{
    public class CustomButtonTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "----";
            }
            bool b = false;
            if (value is bool)
            {
                b = (bool) value;
            }
            return !b ? "加自选" : "删自选";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
