/*
 * Draws one candlestick as a graphic: the wick runs from Start (high) to End (low), and the body
 * is a rectangle reaching halfWidth either side of Start's x between two stored y values. It
 * cannot be hit, selected or serialized, so it stays out of selections, state changes and saving.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 一根K线：Start 为最高价点，End 为最低价点，实体宽度取所在图表当前的列宽减去间隔
    /// </summary>
    public class GraphicsKLine : GraphicsBase
    {
        private double bodyTop;
        private double bodyBottom;
        private readonly double halfWidth;

        public GraphicsKLine(Point high, Point bodyTop, Point bodyBottom, Point low, double lineWidth, Color color, double actualScale, double halfWidth)
        {
            // The body values are stored before the property setters run, because each setter
            // redraws and Draw reads them.
            this.halfWidth = halfWidth;
            this.bodyTop = bodyTop.Y;
            this.bodyBottom = bodyBottom.Y;
            GraphicsLineWidth = lineWidth;
            GraphicsObjectColor = color;
            GraphicsActualScale = actualScale;
            Start = high;
            End = low;
        }

        /// <summary>
        /// 十字线停靠的点：收盘价处（阳线在实体上沿，其余在下沿）
        /// </summary>
        public Point CrossCenterPoint
        {
            // The close is taken from the colour: RiseColor puts it at the body top, any other
            // colour at the body bottom.
            get { return new Point(Start.X, ObjectColor == DrawingDefines.RiseColor ? bodyTop : bodyBottom); }
        }

        public override void Draw(DrawingContext drawingContext)
        {
            var brush = new SolidColorBrush(ObjectColor);
            var pen = new Pen(brush, ActualLineWidth);
            double x = Start.X;

            // 影线，再画实体
            drawingContext.DrawLine(pen, Start, End);
            // A Rect built from two points orders its own corners, so the same body is drawn
            // whether bodyTop lies above or below bodyBottom.
            drawingContext.DrawRectangle(brush, pen, new Rect(new Point(x - halfWidth, bodyTop), new Point(x + halfWidth, bodyBottom)));
            base.Draw(drawingContext);
        }

        public override void Move(double deltaX, double deltaY)
        {
            // The body is shifted first, because base.Move redraws through the End setter.
            bodyTop += deltaY;
            bodyBottom += deltaY;
            base.Move(deltaX, deltaY);
        }

        /// <summary>
        /// K线不能被选中
        /// </summary>
        public override bool Contains(Point point)
        {
            return false;
        }

        public override bool IntersectsWith(Rect rectangle)
        {
            return false;
        }

        public override Point GetHandle(int handleNumber)
        {
            return handleNumber == 1 ? Start : End;
        }

        public override PropertiesGraphicsBase CreateSerializedObject()
        {
            return null;
        }
    }
}
