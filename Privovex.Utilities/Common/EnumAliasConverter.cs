/*
 * One-way display converter. ConvertBack throws NotSupportedException, so a two-way binding fails
 * when it writes back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 枚举值显示为它最后声明的名字，即其中文别名（如 OrderSummaryType.NewOrder 显示为 待支付）
    /// </summary>
    public class EnumAliasConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Among names that share the value, the one last in Enum.GetNames order is picked. A
            // null value shows as empty text. A value with no name, such as a cast integer,
            // matches nothing, and Last then throws InvalidOperationException.
            return value == null ? "" : Enum.GetNames(value.GetType()).Last(name => Enum.Parse(value.GetType(), name).Equals(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
