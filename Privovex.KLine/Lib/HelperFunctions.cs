/*
 * Provides shared canvas helpers: a default cursor, a routine that lays mark texts along one line,
 * and a color picker. The routine starts each text just right of the one before it. The color
 * picker compares a numeric string with a reference value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 画布的辅助方法（选择、删除、应用属性等在另一个文件中）
    /// </summary>
    public static partial class HelperFunctions
    {
        /// <summary>
        /// 连续文字之间的间隔
        /// </summary>
        private const double MarkTextGap = 3;

        /// <summary>
        /// 标题文字的字号
        /// </summary>
        private const double MarkTextFontSize = 5;

        /// <summary>
        /// 默认光标
        /// </summary>
        public static Cursor DefaultCursor
        {
            get { return Cursors.Arrow; }
        }

        /// <summary>
        /// 从 (x, y) 起在一行内依次画出各段文字（类型为 MarkText）
        /// </summary>
        public static void DrawContinousText(DrawingCanvas canvas, double x, double y, List<MarkText> marks)
        {
            foreach (var mark in marks)
            {
                // Each text starts as a zero-size box at (x, y), and AlignToLeft then pins its
                // left edge to x.
                var text = new GraphicsText(mark.Content, x, y, x, y, mark.TextColor, MarkTextFontSize, canvas.TextFontFamilyName,
                    FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, canvas.ActualScale) { CurrentGraphicsType = GraphicsType.MarkText };
                text.AlignToLeft(x);
                canvas.GraphicsList.Add(text);
                // The next text begins 3 units after this one's right edge, so if the first text
                // ends at 40 the second starts at 43.
                x = text.Right + MarkTextGap;
            }
        }

        /// <summary>
        /// 数值高于参考值为涨色，低于为跌色，相等为平盘色；不是数值时用一般文字颜色
        /// </summary>
        public static Color GetFontColor(string value, float reference)
        {
            float number;
            // Parsing uses the current culture, so the decimal separator follows the user's
            // settings, and a string that does not parse falls back to the text color.
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return DrawingDefines.TextFontForeground;
            }

            if (number > reference)
            {
                return DrawingDefines.RiseColor;
            }

            // With reference 10, "10.5" gives the rise color, "9.8" the fall color and "10" the
            // constant color.
            return number < reference ? DrawingDefines.TextFallColor : DrawingDefines.ConstantColor;
        }
    }
}
