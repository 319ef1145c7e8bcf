/*
 * Draws an ellipse inside the Rectangle provided by GraphicsRectangleBase, with the base's handles
 * and selection. It hit-tests against the same ellipse geometry it draws and serializes as
 * PropertiesGraphicsEllipse.
 */
using System.Windows;
using System.Windows.Media;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 椭圆：内切于 Start 与 End 构成的矩形
    /// </summary>
    public class GraphicsEllipse : GraphicsRectangleBase
    {
        public GraphicsEllipse(double left, double top, double right, double bottom, double lineWidth, Color color, double actualScale)
            : base(left, top, right, bottom, lineWidth, color, actualScale)
        {
            CurrentChartChangeType = ChartChangeMode.DrawEllipse;
        }

        public override void Draw(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(null, new Pen(new SolidColorBrush(ObjectColor), ActualLineWidth), new EllipseGeometry(Rectangle));
            base.Draw(drawingContext);
        }

        /// <summary>
        /// 椭圆内部及边线附近都算命中
        /// </summary>
        public override bool Contains(Point point)
        {
            var ellipse = new EllipseGeometry(Rectangle);
            // A click counts if it lies inside the ellipse or within LineHitTestWidth of its
            // outline, so an unfilled ellipse can still be picked from the inside.
            return ellipse.FillContains(point) || ellipse.StrokeContains(new Pen(Brushes.Black, LineHitTestWidth), point);
        }

        public override bool IntersectsWith(Rect rectangle)
        {
            // Any overlap between the ellipse area and the rectangle selects the ellipse, not only
            // full containment.
            return new EllipseGeometry(Rectangle).FillContainsWithDetail(new RectangleGeometry(rectangle)) != IntersectionDetail.Empty;
        }

        public override PropertiesGraphicsBase CreateSerializedObject()
        {
            return new PropertiesGraphicsEllipse(this);
        }
    }
}
