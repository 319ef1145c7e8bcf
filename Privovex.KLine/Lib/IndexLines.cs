/*
 * Maps indicator values to pixels. ColumnCenter places the i-th value in the middle of the i-th
 * chart column, and ToY scales a value linearly between a top and a bottom pixel. AddLine joins
 * the mapped points into a polyline on the canvas, and the index-area variants fix top and bottom
 * to that area's bounds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 指标画线的共用方法：第 i 个值画在第 i 列的中心
    /// </summary>
    internal static class IndexLines
    {
        /// <summary>
        /// 指标区的上下边界，分别对应最大刻度与最小刻度
        /// </summary>
        private const double IndexTop = 198;

        private const double IndexBottom = 243;

        internal static double ColumnCenter(DrawingCanvas canvas, int index)
        {
            // CurrentDrawingChart must be a DrawingKLineChart for the cast to succeed. With a
            // column width of 6, index 2 lands at 17 + 15 = 32.
            return 17 + ((DrawingKLineChart)canvas.CurrentDrawingChart).CurrentColumnWidth * (index + 0.5);
        }

        internal static double ToIndexY(float value, float max, float min)
        {
            return ToY(value, max, min, IndexTop, IndexBottom);
        }

        /// <summary>
        /// 在指标区画一条线
        /// </summary>
        internal static void AddIndexLine(DrawingCanvas canvas, List<float> values, float max, float min, Color color)
        {
            AddLine(canvas, values, max, min, IndexTop, IndexBottom, color, GraphicsType.Index);
        }

        /// <summary>
        /// 把 max..min 线性映射到 top..bottom 画一条折线
        /// </summary>
        internal static void AddLine(DrawingCanvas canvas, List<float> values, float max, float min, double top, double bottom, Color color, GraphicsType type)
        {
            // Every value is mapped, so the polyline has one point per value and starts at column
            // 0.
            var points = values.Select((value, i) => new Point(ColumnCenter(canvas, i), ToY(value, max, min, top, bottom))).ToArray();
            canvas.GraphicsList.Add(new GraphicsPolyLine(points, 1, color, canvas.ActualScale) { CurrentGraphicsType = type });
        }

        private static double ToY(float value, float max, float min, double top, double bottom)
        {
            // 最大与最小相等时画在中间
            if (max <= min)
            {
                return (top + bottom) / 2;
            }

            // Larger values get a smaller Y and so sit higher on screen. With top 198, bottom 243,
            // max 100 and min 0, a value of 50 gives 198 + 50 × 45 / 100 = 220.5, and values
            // outside max..min land outside the band.
            return top + (max - value) * (bottom - top) / (max - min);
        }
    }
}
