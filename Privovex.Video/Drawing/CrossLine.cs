/*
 * Draws a crosshair as two 1-pixel blue lines between the four points. Draw must be called again
 * after the points move, and each call replaces the previous lines.
 */
using System.Windows;
using System.Windows.Media;

namespace Privovex.Video.Drawing
{
    /// <summary>
    /// 选择区域前跟随光标的十字坐标线
    /// </summary>
    public class CrossLine : DrawingVisual
    {
        private static readonly Pen LinePen = new Pen(Brushes.DodgerBlue, 1);

        public Point LeftPoint { get; set; }

        public Point RightPoint { get; set; }

        public Point TopPoint { get; set; }

        public Point BottomPoint { get; set; }

        public void Draw()
        {
            using (var dc = RenderOpen())
            {
                dc.DrawLine(LinePen, LeftPoint, RightPoint);
                dc.DrawLine(LinePen, TopPoint, BottomPoint);
            }
        }
    }
}
