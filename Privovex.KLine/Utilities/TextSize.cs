/*
 * Measures the width and height of text with WPF FormattedText, using the current culture and
 * left-to-right flow. One method fixes the named font family "宋体" with normal style, weight and
 * stretch; the other takes every part of the typeface. The black brush is only needed to build the
 * FormattedText and plays no part in the size.
 */
using System.Windows;
using System.Windows.Media;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 文本属性辅助类
    /// </summary>
    public class TextSize
    {
        /// <summary>
        /// 测量文本
        /// </summary>
        public static Size MeasureDefaultTextSize(string text, double fontSize)
        {
            // All typeface parts except the family are left at their normal values, so only the
            // font size changes the result for a given text.
            var stretch = FontStretches.Normal;
            var style = FontStyles.Normal;
            var weight = FontWeights.Normal;

            var formattedText = new FormattedText(text,
                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                  FlowDirection.LeftToRight,
                                                  new Typeface(new FontFamily("宋体"), style, weight, stretch),
                                                  fontSize, Brushes.Black);

            // FormattedText.Width leaves out trailing whitespace, so trailing spaces add nothing
            // to the width returned.
            return new Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// 测量文本
        /// </summary>
        /// <param name="text">文本</param>
        /// <param name="fontFamily">字体风格</param>
        /// <param name="fontStyle">字体样式</param>
        /// <param name="fontWeight">字体粗细</param>
        /// <param name="fontStretch">字体展开</param>
        /// <param name="fontSize">字体大小</param>
        /// <returns>返回测量文本尺寸</returns>
        public static Size MeasureTextSize(string text, FontFamily fontFamily, FontStyle fontStyle,
            FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            // Same measurement as MeasureDefaultTextSize, but with a typeface built from the
            // caller's parts.
            var formattedText = new FormattedText(text,
                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                  FlowDirection.LeftToRight,
                                                  new Typeface(fontFamily, fontStyle, fontWeight, fontStretch),
                                                  fontSize, Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }
    }
}
