/*
 * Stateless shared helpers: first-item lookup, newline stripping, two-decimal rounding, 万/亿 number
 * formatting, visual-tree parent search, and conversion of device pixels to WPF units through the
 * main window's presentation source.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Privovex.Utilities.Common
{
    public static class CommonFuntions
    {
        /// <summary>
        /// 取列表的第一项，列表为空时返回默认值
        /// </summary>
        public static T GetFirstItemFromList<T>(this IList<T> list)
        {
            if (list == null || list.Count == 0)
            {
                // A caller cannot tell an empty list from one whose first item is the default
                // value.
                return default(T);
            }

            return list[0];
        }

        /// <summary>
        /// 去掉换行符；trim 为 true 时同时去掉首尾空白
        /// </summary>
        public static string RemoveNewLine(this string text, bool trim)
        {
            if (text == null)
            {
                return string.Empty;
            }

            // \r and \n are removed separately, so \r\n, a lone \n and a lone \r all vanish, and
            // the words on either side of a break are joined with no space.
            var result = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            return trim ? result.Trim() : result;
        }

        /// <summary>
        /// 保留两位小数
        /// </summary>
        public static float TrimDecimal(float value)
        {
            // AwayFromZero turns 0.125 into 0.13, where banker's rounding would give 0.12.
            return (float)Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 大数以“万”“亿”为单位，其余保留两位小数
        /// </summary>
        public static string GetScientificNotationData(float value)
        {
            // The magnitude is tested, so negative numbers get the same units: -25000 gives -2.5万
            // and 123456789 gives 1.23亿.
            var magnitude = Math.Abs(value);
            if (magnitude >= 100000000)
            {
                return (value / 100000000).ToString("0.##") + "亿";
            }

            if (magnitude >= 10000)
            {
                return (value / 10000).ToString("0.##") + "万";
            }

            // Below 10000 the value is rounded first, then 0.## drops trailing zeros: 12.50 shows
            // as 12.5 and 7.00 as 7.
            return TrimDecimal(value).ToString("0.##");
        }

        /// <summary>
        /// 沿可视树向上找到第一个 T 类型的父控件
        /// </summary>
        public static T GetParentControl<T>(this DependencyObject control) where T : class
        {
            // The search starts at the parent, so the control itself is never returned even when
            // it is a T. A null control, or reaching the root, gives null.
            var parent = control == null ? null : VisualTreeHelper.GetParent(control);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }

        /// <summary>
        /// 屏幕坐标（物理像素）按主窗口的 DPI 换算为 WPF 坐标；没有主窗口时原样返回。
        /// isAdjustGPUResolution 不参与换算（调用方都传 false）
        /// </summary>
        public static Point GetDpiSafeLocation(Point location, bool isAdjustGPUResolution)
        {
            var window = Application.Current == null ? null : Application.Current.MainWindow;
            var source = window == null ? null : PresentationSource.FromVisual(window);
            // TransformFromDevice divides by the DPI scale: at 150% the device point (300,150)
            // becomes (200,100).
            return source == null ? location : source.CompositionTarget.TransformFromDevice.Transform(location);
        }
    }
}
