/*
 * Handles shapes defined by two opposite corner points. The base class keeps Start and End, builds
 * a normalized Rect from them on every call and exposes them as the two resize handles. The
 * outline rectangle derives from it: it draws only a border, widens its hit area by the line hit
 * width and hands out a serializable copy. Normalize rewrites the stored points so that later code
 * can rely on Start being the top-left corner.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 矩形类图形的基类：Start 与 End 为对角的两点
    /// </summary>
    public abstract class GraphicsRectangleBase : GraphicsBase
    {
        protected GraphicsRectangleBase(double left, double top, double right, double bottom, double lineWidth, Color color, double actualScale)
        {
            GraphicsLineWidth = lineWidth;
            GraphicsObjectColor = color;
            GraphicsActualScale = actualScale;
            Start = new Point(left, top);
            End = new Point(right, bottom);
        }

        public override int HandleCount
        {
            get { return 2; }
        }

        /// <summary>
        /// 规范后的矩形
        /// </summary>
        protected Rect Rectangle
        {
            // new Rect(Start, End) orders the coordinates itself, so a rectangle dragged from
            // Start (100,50) to End (0,0) still gives X 0, Y 0, width 100 and height 50.
            get { return new Rect(Start, End); }
        }

        public override bool IntersectsWith(Rect rectangle)
        {
            return Rectangle.IntersectsWith(rectangle);
        }

        public override Point GetHandle(int handleNumber)
        {
            // Handle 1 is Start, and any other number, including one out of range, returns End.
            return handleNumber == 1 ? Start : End;
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleNumber == 1 || handleNumber == 2 ? Cursors.SizeNWSE : HelperFunctions.DefaultCursor;
        }

        /// <summary>
        /// Start 放到左上角，End 放到右下角
        /// </summary>
        public override void Normalize()
        {
            var rectangle = Rectangle;
            Start = rectangle.TopLeft;
            End = rectangle.BottomRight;
        }
    }

    /// <summary>
    /// 矩形（只画边框）
    /// </summary>
    public class GraphicsRectangle : GraphicsRectangleBase
    {
        public GraphicsRectangle(double left, double top, double right, double bottom, double lineWidth, Color color, double actualScale)
            : base(left, top, right, bottom, lineWidth, color, actualScale)
        {
            CurrentChartChangeType = ChartChangeMode.DrawRectangle;
        }

        public override void Draw(DrawingContext drawingContext)
        {
            // The null brush leaves the inside unfilled, so only the pen outline is drawn before
            // the base draws its own parts.
            drawingContext.DrawRectangle(null, new Pen(new SolidColorBrush(ObjectColor), ActualLineWidth), Rectangle);
            base.Draw(drawingContext);
        }

        /// <summary>
        /// 矩形内部及边框附近都算命中
        /// </summary>
        public override bool Contains(Point point)
        {
            var rectangle = Rectangle;
            // Inflating by half the hit width on each side turns (0,0)-(100,50) with a hit width
            // of 8 into (-4,-4)-(104,54), so clicks just outside the border still count.
            rectangle.Inflate(LineHitTestWidth / 2, LineHitTestWidth / 2);
            return rectangle.Contains(point);
        }

        public override PropertiesGraphicsBase CreateSerializedObject()
        {
            return new PropertiesGraphicsRectangle(this);
        }
    }
}
