/*
 * One-way binding converter that turns any value's string form into a date-and-time text in a
 * Chinese year-month-day pattern.
 */
using System;
using System.Windows.Data;

namespace Privovex.ChatRoom
{
    public class DatetimeToTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            DateTime dt;
            // The return value is ignored, so a failed parse leaves dt at default(DateTime); this
            // includes null input turned into an empty string. Parsing follows the current
            // culture.
            DateTime.TryParse(value.ToString(), out dt);
            return string.Format("{0:yyyy年M月d日 HH:mm:ss}", dt);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
