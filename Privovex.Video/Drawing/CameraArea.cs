/*
 * Draws four L-shaped corner brackets around the rectangle spanned by two points, stroked with a
 * brush whose color pulses between lime and red forever. The constructor only stores the two
 * corners, so nothing appears until Draw is called. Each call to Draw reopens the visual's content
 * and replaces whatever it drew before.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Animation;

namespace Privovex.Video.Drawing
{
    public class CameraArea:DrawingVisual
    {
        /// <summary>
        /// Smallest gap, in pixels, kept between the two arms that share an edge when that edge is
        /// too short for full-length arms.
        /// </summary>
        private static readonly int MinSpan = 5;
        /// <summary>
        /// Arm length of each bracket when the edge is long enough.
        /// </summary>
        private static readonly int NormalLength = 30;
        private static readonly int PenWidth = 4;

        /// <summary>
        /// Start is treated as the top-left corner and end as the bottom-right, because Draw only
        /// ever subtracts start from end.
        /// </summary>
        public CameraArea(Point start, Point end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        private Point StartPoint { get; set; }
        private Point EndPoint { get; set; }
        public ColorAnimation CurrentColorAnimation { get; set; }

        public void Draw()
        {
            DrawingContext dc = this.RenderOpen();

            int horizontal = CameraArea.NormalLength, vertical = CameraArea.NormalLength;

            // Moves each corner out by half of PenWidth, so the inner edge of the 4-pixel stroke
            // lines up with the given rectangle.
            Point startPoint = new Point(StartPoint.X - 2, StartPoint.Y - 2);
            Point endPoint = new Point(EndPoint.X + 2, EndPoint.Y + 2);
            // Shortens the arms when the padded edge is under 65 pixels. For start (0,0) and end
            // (40,100), the padded width is 44, so horizontal becomes (44-5)/2 = 19. The height of
            // 104 keeps vertical at 30.
            if (endPoint.X - startPoint.X < CameraArea.NormalLength * 2 + CameraArea.MinSpan)
            {
                horizontal = (int)(endPoint.X - startPoint.X - CameraArea.MinSpan) / 2;
            }
            if (endPoint.Y - startPoint.Y < CameraArea.NormalLength * 2 + CameraArea.MinSpan)
            {
                vertical = (int)(endPoint.Y - startPoint.Y - CameraArea.MinSpan) / 2;
            }

            // Path markup reads numbers in the invariant culture, whatever the user's culture.
            StringBuilder geometryOfPath = new StringBuilder();
            // Each M starts a new open figure for one corner, running from the end of one arm
            // through the corner to the end of the other arm. The corners go top-left, top-right,
            // bottom-right, bottom-left.
            geometryOfPath.Append("M ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", startPoint.X, (startPoint.Y + vertical)));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", startPoint.X, startPoint.Y));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", (startPoint.X + horizontal), startPoint.Y));

            geometryOfPath.Append(" M ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", (endPoint.X - horizontal), startPoint.Y));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", endPoint.X, startPoint.Y));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", endPoint.X, (startPoint.Y + vertical)));

            geometryOfPath.Append(" M ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", endPoint.X, (endPoint.Y - vertical)));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", endPoint.X, endPoint.Y));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", (endPoint.X - horizontal), endPoint.Y));

            geometryOfPath.Append(" M ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", (startPoint.X + horizontal), endPoint.Y));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", startPoint.X, endPoint.Y));
            geometryOfPath.Append(" ");
            geometryOfPath.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1}", startPoint.X, (endPoint.Y - vertical)));

            string strGeometry = geometryOfPath.ToString();
            Geometry myGeometry = Geometry.Parse(strGeometry);

            SolidColorBrush unselectedBrush = new SolidColorBrush(Colors.Lime);
            dc.DrawGeometry(null, new Pen(unselectedBrush, CameraArea.PenWidth), myGeometry);

            // With AutoReverse on, one full lime-red-lime cycle takes 3 seconds.
            ColorAnimation selectedBrushAnimation =
                new ColorAnimation(Colors.Lime, Colors.Red, new Duration(TimeSpan.FromSeconds(1.5)));
            selectedBrushAnimation.AutoReverse = true;
            selectedBrushAnimation.RepeatBehavior = RepeatBehavior.Forever;
            // The pen already holds this brush, so animating the brush recolors the stroke after
            // it has been drawn.
            unselectedBrush.BeginAnimation(SolidColorBrush.ColorProperty, selectedBrushAnimation);

            // Closing commits the drawing commands to the visual. Nothing renders until this call.
            dc.Close();
        }
    }
}
