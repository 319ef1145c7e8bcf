/*
 * Draws a polyline whose points are all handles. The point list is its only geometry: moving it,
 * dragging a handle or adding a point edits the list and redraws. Drawing and hit testing build a
 * fresh open, unfilled StreamGeometry from the list, and Start and End are not used by this class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 折线：每个点都是一个控制点
    /// </summary>
    public class GraphicsPolyLine : GraphicsBase
    {
        private readonly List<Point> points;

        public GraphicsPolyLine(Point[] points, double lineWidth, Color color, double actualScale)
        {
            // The array is copied, and the points assigned before the property setters run,
            // because each setter redraws and reads the list.
            this.points = new List<Point>(points);
            GraphicsLineWidth = lineWidth;
            GraphicsObjectColor = color;
            GraphicsActualScale = actualScale;
        }

        public Point[] Points
        {
            // Returns a copy, so callers cannot change the points without going through the
            // methods that redraw.
            get { return points.ToArray(); }
        }

        public override int HandleCount
        {
            get { return points.Count; }
        }

        public void AddPoint(Point point)
        {
            points.Add(point);
            RefreshDrawing();
        }

        public override void Draw(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(null, new Pen(new SolidColorBrush(ObjectColor), ActualLineWidth), CreateGeometry());
            base.Draw(drawingContext);
        }

        public override bool Contains(Point point)
        {
            return CreateGeometry().StrokeContains(new Pen(Brushes.Black, LineHitTestWidth), point);
        }

        public override bool IntersectsWith(Rect rectangle)
        {
            var widened = CreateGeometry().GetWidenedPathGeometry(new Pen(Brushes.Black, LineHitTestWidth));
            return !Geometry.Combine(new RectangleGeometry(rectangle), widened, GeometryCombineMode.Intersect, null).IsEmpty();
        }

        public override Point GetHandle(int handleNumber)
        {
            // Handle n is point n − 1; a number outside 1 to Count throws
            // ArgumentOutOfRangeException.
            return points[handleNumber - 1];
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleNumber >= 1 && handleNumber <= points.Count ? Cursors.SizeAll : HelperFunctions.DefaultCursor;
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            points[handleNumber - 1] = point;
            RefreshDrawing();
        }

        public override void Move(double deltaX, double deltaY)
        {
            // Every point is moved here, since the base Move only shifts Start and End.
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = new Point(points[i].X + deltaX, points[i].Y + deltaY);
            }

            RefreshDrawing();
        }

        public override PropertiesGraphicsBase CreateSerializedObject()
        {
            return new PropertiesGraphicsPolyLine(this);
        }

        private StreamGeometry CreateGeometry()
        {
            var geometry = new StreamGeometry();
            // With no points the geometry stays empty, so nothing is drawn or hit.
            if (points.Count > 0)
            {
                using (var context = geometry.Open())
                {
                    context.BeginFigure(points[0], false, false);
                    // The first point begins the figure and the rest become stroked segments; a
                    // single point gives a figure with no segments.
                    context.PolyLineTo(points.Skip(1).ToList(), true, true);
                }
            }

            // Freezing makes the finished geometry read-only.
            geometry.Freeze();
            return geometry;
        }
    }
}
