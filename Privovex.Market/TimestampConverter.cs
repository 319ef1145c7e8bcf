/*
 * One-way WPF value converter that shows a Unix millisecond time as hours, minutes and seconds.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Privovex.Utilities.Common;

namespace Privovex.Market
{
    /// <summary>
    /// 时间戳（毫秒）显示为“HH:mm:ss”
    /// </summary>
    public class TimestampConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed long is converted; an int, null or any other value shows as an empty
            // string.
            return value is long ? Time.UnixLongToDateTime((long)value).ToString("HH:mm:ss") : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, since ConvertBack always throws.
            throw new NotSupportedException();
        }
    }
}
