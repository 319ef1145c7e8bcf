/*
 * Holds the capture area as four edges and redraws it into its own DrawingVisual. MakeHitTest
 * finds the handle or area under a point, GetHandleCursor picks a cursor for that handle, and
 * MoveHandleTo moves edges and then redraws. Each Draw call replaces the whole visual, so every
 * change must go through it to show. Handles are drawn and hit-tested only once IsSelected is
 * true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Privovex.Video.Drawing
{
    /// <summary>
    /// 捕获区域：边框、选中后的 8 个调整手柄（1 左上起顺时针到 8 左中），绘制时光标旁的尺寸提示
    /// </summary>
    public class CaptureWindowRectangle : DrawingVisual
    {
        // 手柄以边线为中心，伸进区域 3 像素，正是截取时扣掉的边
        private const double HandleSize = 6;
        private const double MinSize = 20;
        // 透明度为 1 的填充让窗口背景变透明后区域内仍能接收鼠标
        private static readonly Brush AreaBrush = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
        private static readonly Brush TipBrush = new SolidColorBrush(Color.FromArgb(200, 0, 0, 0));
        private static readonly Pen BorderPen = new Pen(Brushes.DodgerBlue, 2);

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        /// <summary>
        /// 是否已选定（选定后才有手柄）
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 尺寸提示框右下角的位置
        /// </summary>
        public Point CaptureWindowRightBottomPosition { get; set; }

        public int HandleCount
        {
            get { return 8; }
        }

        /// <summary>
        /// 以两点为对角设置区域
        /// </summary>
        public void AdjustRectangle(Point start, Point end)
        {
            Left = Math.Min(start.X, end.X);
            Right = Math.Max(start.X, end.X);
            Top = Math.Min(start.Y, end.Y);
            Bottom = Math.Max(start.Y, end.Y);
        }

        /// <summary>
        /// 命中测试：1..HandleCount 为手柄，HandleCount + 1 为区域本身，-1 为未命中
        /// </summary>
        public int MakeHitTest(Point point)
        {
            if (IsSelected)
            {
                // Handles are tested before the area, so a handle's outer half, which lies outside
                // the area, still hits, and a handle wins over the area it overlaps.
                for (var i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                    {
                        return i;
                    }
                }
            }

            // With 8 handles the area itself returns 9. Contains includes the edges, so a point
            // exactly on Right still hits.
            return new Rect(Left, Top, Right - Left, Bottom - Top).Contains(point) ? HandleCount + 1 : -1;
        }

        public Cursor GetHandleCursor(int handle)
        {
            switch (handle)
            {
                // Opposite handles share a resize cursor: corners 1 and 5 lie on one diagonal, and
                // 3 and 7 on the other.
                case 1:
                case 5:
                    return Cursors.SizeNWSE;
                case 2:
                case 6:
                    return Cursors.SizeNS;
                case 3:
                case 7:
                    return Cursors.SizeNESW;
                case 4:
                case 8:
                    return Cursors.SizeWE;
                default:
                    return Cursors.Arrow;
            }
        }

        /// <summary>
        /// 拖动手柄到 point，边不越过对边（至少留 MinSize）
        /// </summary>
        public void MoveHandleTo(Point point, int handle)
        {
            // Corner handles move two edges at once. With Right 200, dragging handle 1 to x 190
            // gives Left = min(190, 180) = 180, which keeps the 20-pixel minimum. Any other
            // number, such as the area's 9, moves no edge but still redraws.
            if (handle == 1 || handle == 7 || handle == 8)
            {
                Left = Math.Min(point.X, Right - MinSize);
            }

            if (handle == 3 || handle == 4 || handle == 5)
            {
                Right = Math.Max(point.X, Left + MinSize);
            }

            if (handle == 1 || handle == 2 || handle == 3)
            {
                Top = Math.Min(point.Y, Bottom - MinSize);
            }

            if (handle == 5 || handle == 6 || handle == 7)
            {
                Bottom = Math.Max(point.Y, Top + MinSize);
            }

            Draw(true, false);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="drawRectangle">是否画出区域</param>
        /// <param name="drawing">是否正在选择（显示光标旁的提示）</param>
        public void Draw(bool drawRectangle, bool drawing)
        {
            using (var dc = RenderOpen())
            {
                if (drawRectangle)
                {
                    dc.DrawRectangle(AreaBrush, BorderPen, new Rect(Left, Top, Right - Left, Bottom - Top));
                    for (var i = 1; IsSelected && i <= HandleCount; i++)
                    {
                        dc.DrawRectangle(Brushes.DodgerBlue, null, GetHandleRectangle(i));
                    }
                }

                if (drawing)
                {
                    // With no area yet only the prompt is shown. Otherwise the tip shows width and
                    // height rounded to whole pixels, formatted with the invariant culture.
                    var text = drawRectangle
                        ? string.Format(CultureInfo.InvariantCulture, "{0:0} × {1:0}", Right - Left, Bottom - Top)
                        : "拖动鼠标选择区域";
                    // The 120 by 24 tip box ends at CaptureWindowRightBottomPosition, so it sits
                    // above and to the left of that point.
                    var tip = new Rect(CaptureWindowRightBottomPosition.X - 120, CaptureWindowRightBottomPosition.Y - 24, 120, 24);
                    dc.DrawRectangle(TipBrush, null, tip);
                    dc.DrawText(new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface("Microsoft YaHei"), 12, Brushes.White, VisualTreeHelper.GetDpi(this).PixelsPerDip),
                        new Point(tip.X + 6, tip.Y + 4));
                }
            }
        }

        private Rect GetHandleRectangle(int handle)
        {
            var centerX = (Left + Right) / 2;
            var centerY = (Top + Bottom) / 2;
            // Handles 1, 7 and 8 sit on Left, 2 and 6 on the centre, and 3, 4 and 5 on Right;
            // likewise 1, 2 and 3 sit on Top, 4 and 8 on the middle, and the rest on Bottom. With
            // Left 100, Right 300, Top 50 and Bottom 150, handle 4 is centred at (300, 100),
            // giving the rectangle (297, 97, 6, 6).
            var x = handle == 1 || handle == 7 || handle == 8 ? Left : handle == 2 || handle == 6 ? centerX : Right;
            var y = handle == 1 || handle == 2 || handle == 3 ? Top : handle == 4 || handle == 8 ? centerY : Bottom;
            return new Rect(x - HandleSize / 2, y - HandleSize / 2, HandleSize, HandleSize);
        }
    }
}
