/*
 * A two-handle line graphic, used for user lines, arrows and segments and for the background grid.
 * Draw, Contains and IntersectsWith all work on the geometry from CreateGeometry, so a DrawLine
 * line is drawn, hit and selected along its full extended length while its handles stay at Start
 * and End. IsDottedLine switches the pen to dashes.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 直线：DrawLine 为穿过两点、横贯绘图区的直线，DrawArrow 为终点带箭头的线段，其余为线段
    /// </summary>
    public class GraphicsLine : GraphicsBase
    {
        /// <summary>
        /// 绘图区的边界
        /// </summary>
        private const double PlotLeft = 17;

        /// <summary>
        /// Together with PlotLeft and the two below, these match the frame in DrawingCoordinates: x
        /// 17 to 317, y 8 to 243.
        /// </summary>
        private const double PlotRight = 317;

        private const double PlotTop = 8;

        private const double PlotBottom = 243;

        private bool isDottedLine;

        public GraphicsLine(Point start, Point end, double lineWidth, Color color, double actualScale)
        {
            GraphicsLineWidth = lineWidth;
            GraphicsObjectColor = color;
            GraphicsActualScale = actualScale;
            Start = start;
            End = end;
        }

        /// <summary>
        /// 是否画成虚线
        /// </summary>
        public bool IsDottedLine
        {
            get { return isDottedLine; }
            set
            {
                isDottedLine = value;
                RefreshDrawing();
            }
        }

        public override int HandleCount
        {
            get { return 2; }
        }

        public override void Draw(DrawingContext drawingContext)
        {
            var pen = new Pen(new SolidColorBrush(ObjectColor), ActualLineWidth);
            if (IsDottedLine)
            {
                pen.DashStyle = DashStyles.Dash;
            }

            var line = CreateGeometry();
            drawingContext.DrawLine(pen, line.StartPoint, line.EndPoint);

            // Skipped when Start equals End, because a zero vector has no direction to normalize.
            if (CurrentChartChangeType == ChartChangeMode.DrawArrow && Start != End)
            {
                // 箭头：终点处两条与线段成 25 度的短线
                Vector back = Start - End;
                back.Normalize();
                // Each arrow stroke is 3 + 2 × ActualLineWidth long, for example 5 units for width
                // 1 at scale 1.
                back *= 3 + 2 * ActualLineWidth;
                var rotation = new Matrix();
                rotation.Rotate(25);
                drawingContext.DrawLine(pen, End, End + rotation.Transform(back));
                // Rotating by −50 after +25 leaves a net −25, so the two strokes lie symmetrically
                // on either side of the line.
                rotation.Rotate(-50);
                drawingContext.DrawLine(pen, End, End + rotation.Transform(back));
            }

            base.Draw(drawingContext);
        }

        public override bool Contains(Point point)
        {
            return CreateGeometry().StrokeContains(new Pen(Brushes.Black, LineHitTestWidth), point);
        }

        public override bool IntersectsWith(Rect rectangle)
        {
            // Widening by LineHitTestWidth and then intersecting selects the line when any part of
            // its stroke area touches the rectangle.
            var widened = CreateGeometry().GetWidenedPathGeometry(new Pen(Brushes.Black, LineHitTestWidth));
            return !Geometry.Combine(new RectangleGeometry(rectangle), widened, GeometryCombineMode.Intersect, null).IsEmpty();
        }

        public override Point GetHandle(int handleNumber)
        {
            return handleNumber == 1 ? Start : End;
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleNumber == 1 || handleNumber == 2 ? Cursors.SizeAll : HelperFunctions.DefaultCursor;
        }

        public override PropertiesGraphicsBase CreateSerializedObject()
        {
            return new PropertiesGraphicsLine(this);
        }

        /// <summary>
        /// 实际画出的线：DrawLine 延长到绘图区左右边界（竖直时到上下边界）
        /// </summary>
        private LineGeometry CreateGeometry()
        {
            // Other modes, and a zero-length line whose direction is unknown, use the plain
            // segment.
            if (CurrentChartChangeType != ChartChangeMode.DrawLine || Start == End)
            {
                return new LineGeometry(Start, End);
            }

            // A vertical line has no finite slope, so it spans the plot from top to bottom
            // instead.
            if (Start.X == End.X)
            {
                return new LineGeometry(new Point(Start.X, PlotTop), new Point(Start.X, PlotBottom));
            }

            // For example, Start (20,100) and End (40,110) give slope 0.5, so y is 98.5 at x 17
            // and 248.5 at x 317. Only x is bounded, so y may run past the plot edges.
            double slope = (End.Y - Start.Y) / (End.X - Start.X);
            return new LineGeometry(
                new Point(PlotLeft, Start.Y + slope * (PlotLeft - Start.X)),
                new Point(PlotRight, Start.Y + slope * (PlotRight - Start.X)));
        }
    }
}
