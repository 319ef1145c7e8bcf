/*
 * Base of every canvas graphic, built on DrawingVisual. Each setter that changes points, colour,
 * width, scale or selection calls RefreshDrawing, which reopens the visual and calls the virtual
 * Draw; the subclass paints itself and the base adds the handles when the graphic is selected. Hit
 * testing goes through MakeHitTest, which checks the handles and then the subclass's Contains. All
 * widths and handle sizes are divided by the canvas scale, so they keep the same size on screen.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.KLine.Utilities;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 画布上所有图形的基类：属性改变时重画自己；选中时画出调整用的控制点
    /// </summary>
    public abstract class GraphicsBase : DrawingVisual, IGraphicsBase
    {
        /// <summary>
        /// 命中检测的最小宽度
        /// </summary>
        protected const double HitTestWidth = 8;

        /// <summary>
        /// 控制点的边长
        /// </summary>
        protected const double HandleSize = 5;

        /// <summary>
        /// Shared by all instances. Interlocked.Increment hands out ids 1, 2, 3 and so on without
        /// repeats, even across threads, though the public Id setter can still assign any value.
        /// </summary>
        private static int nextId;
        private Point start;
        private Point end;
        private double graphicsLineWidth = 1;
        private Color graphicsObjectColor = Colors.Black;
        private double graphicsActualScale = 1;
        private bool isSelected;

        protected GraphicsBase()
        {
            Id = Interlocked.Increment(ref nextId);
            CurrentGraphicsType = GraphicsType.All;
        }

        public int Id { get; set; }

        public ChartChangeMode CurrentChartChangeType { get; set; }

        public GraphicsType CurrentGraphicsType { get; set; }

        /// <summary>
        /// 同步时的类型：文字为 Text，其余为 Line
        /// </summary>
        public virtual SynchronousGraphicsType SynchronousGraphicsType
        {
            get { return SynchronousGraphicsType.Line; }
        }

        public Point Start
        {
            get { return start; }
            set
            {
                start = value;
                RefreshDrawing();
            }
        }

        public Point End
        {
            get { return end; }
            set
            {
                end = value;
                RefreshDrawing();
            }
        }

        /// <summary>
        /// 起点在图表数据中的位置
        /// </summary>
        public PointToIndex StartIndex { get; set; }

        /// <summary>
        /// 终点在图表数据中的位置
        /// </summary>
        public PointToIndex EndIndex { get; set; }

        public double GraphicsLineWidth
        {
            get { return graphicsLineWidth; }
            set
            {
                graphicsLineWidth = value;
                RefreshDrawing();
            }
        }

        public Color GraphicsObjectColor
        {
            get { return graphicsObjectColor; }
            set
            {
                graphicsObjectColor = value;
                RefreshDrawing();
            }
        }

        /// <summary>
        /// 画布的缩放比例，线宽按它折算
        /// </summary>
        public double GraphicsActualScale
        {
            get { return graphicsActualScale; }
            set
            {
                // Zero or negative scales become 1, because ActualLineWidth, LineHitTestWidth and
                // the handle size all divide by this value.
                graphicsActualScale = value <= 0 ? 1 : value;
                RefreshDrawing();
            }
        }

        public double ActualScale
        {
            get { return GraphicsActualScale; }
            set { GraphicsActualScale = value; }
        }

        public Color ObjectColor
        {
            get { return GraphicsObjectColor; }
        }

        public double ActualLineWidth
        {
            // For example, width 2 at scale 2 gives a 1-unit pen.
            get { return GraphicsLineWidth / GraphicsActualScale; }
        }

        public double LineHitTestWidth
        {
            // The width is at least 8 units before scaling, so thin lines stay easy to click:
            // width 1 at scale 2 gives max(8,1)/2 = 4.
            get { return Math.Max(HitTestWidth, GraphicsLineWidth) / GraphicsActualScale; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RefreshDrawing();
            }
        }

        /// <summary>
        /// 控制点个数，编号从 1 起
        /// </summary>
        public virtual int HandleCount
        {
            get { return 0; }
        }

        public abstract bool Contains(Point point);

        public abstract bool IntersectsWith(Rect rectangle);

        public abstract Point GetHandle(int handleNumber);

        /// <summary>
        /// 可序列化的副本，返回 null 的图形不保存
        /// </summary>
        public abstract PropertiesGraphicsBase CreateSerializedObject();

        /// <summary>
        /// -1 未命中，0 命中图形，n 命中第 n 个控制点
        /// </summary>
        public virtual int MakeHitTest(Point point)
        {
            if (IsSelected)
            {
                // Handles are checked before the body, so a handle lying on the graphic wins, and
                // the lowest-numbered matching handle is returned.
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                    {
                        return i;
                    }
                }
            }

            return Contains(point) ? 0 : -1;
        }

        public Rect GetHandleRectangle(int handleNumber)
        {
            var point = GetHandle(handleNumber);
            var size = HandleSize / GraphicsActualScale;
            // The square is centred on the handle point; at scale 1 it reaches 2.5 units each way.
            return new Rect(point.X - size / 2, point.Y - size / 2, size, size);
        }

        public virtual Cursor GetHandleCursor(int handleNumber)
        {
            return HelperFunctions.DefaultCursor;
        }

        /// <summary>
        /// 把第 handleNumber 个控制点移到 point：1 为起点，其余为终点
        /// </summary>
        public virtual void MoveHandleTo(Point point, int handleNumber)
        {
            // Any number other than 1 moves End, so two-point graphics need only handles 1 and 2.
            if (handleNumber == 1)
            {
                Start = point;
            }
            else
            {
                End = point;
            }
        }

        public virtual void Move(double deltaX, double deltaY)
        {
            // Writing the field skips one redraw; the End setter then repaints once with both
            // points moved.
            start = new Point(start.X + deltaX, start.Y + deltaY);
            End = new Point(end.X + deltaX, end.Y + deltaY);
        }

        /// <summary>
        /// 调整结束后规范图形（如矩形的左上角）
        /// </summary>
        public virtual void Normalize()
        {
        }

        /// <summary>
        /// 图形自己的内容；基类画出选中时的控制点
        /// </summary>
        public virtual void Draw(DrawingContext drawingContext)
        {
            if (!IsSelected)
            {
                return;
            }

            // Every override shown calls base.Draw last, so the handles are painted on top of the
            // graphic.
            var brush = new SolidColorBrush(Colors.Black);
            var pen = new Pen(new SolidColorBrush(Colors.White), 1 / GraphicsActualScale);
            for (int i = 1; i <= HandleCount; i++)
            {
                drawingContext.DrawRectangle(brush, pen, GetHandleRectangle(i));
            }
        }

        public void RefreshDrawing()
        {
            // RenderOpen discards the visual's previous content, so Draw must paint the whole
            // graphic each time.
            using (var drawingContext = RenderOpen())
            {
                Draw(drawingContext);
            }
        }
    }
}
