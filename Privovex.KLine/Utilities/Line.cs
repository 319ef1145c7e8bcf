/*
 * Converts a user-drawn line-type shape to a serializable copy and back, so the shape can travel
 * as synchronization data. The constructor copies id, mode, both index points, color text and
 * width out of a GraphicsBase. CreateGraphics rebuilds a drawable object from these fields. Update
 * and Move change the copy in place. Index points always pass through CopyIndex, so the drawn
 * shape and its copy never share a PointToIndex object.
 */
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Privovex.KLine.Lib;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 线形图形（直线、线段、箭头、黄金分割、江恩角度线、矩形、椭圆）的同步副本
    /// </summary>
    [DataContract]
    public class Line : ISynchronousGraphics
    {
        public Line()
        {
        }

        public Line(GraphicsBase graphics)
        {
            Id = graphics.Id;
            CurrentChartChangeType = graphics.CurrentChartChangeType;
            StartIndex = CopyIndex(graphics.StartIndex);
            EndIndex = CopyIndex(graphics.EndIndex);
            // Color.ToString produces text that ParseColor later turns back into the same Color
            // through the WPF ColorConverter.
            Foreground = graphics.GraphicsObjectColor.ToString();
            LineWidth = graphics.GraphicsLineWidth;
        }

        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// 由所在的列表决定，不单独传送
        /// </summary>
        public ChartChangeMode CurrentChartChangeType { get; set; }

        [DataMember]
        public PointToIndex StartIndex { get; set; }

        [DataMember]
        public PointToIndex EndIndex { get; set; }

        [DataMember]
        public string Foreground { get; set; }

        [DataMember]
        public double LineWidth { get; set; }

        public GraphicsBase CreateGraphics()
        {
            // A null or empty Foreground gives red. Text that ColorConverter can't read throws
            // here.
            var color = ParseColor(Foreground);
            var scale = DrawingCanvas.CurrentActualScale;
            var point = new Point();
            GraphicsBase graphics;

            // Every mode not listed in this switch becomes a GraphicsLine.
            switch (CurrentChartChangeType)
            {
                case ChartChangeMode.DrawGoldenLine:
                    graphics = new GraphicsGoldenSectionLine(StartIndex, EndIndex, color);
                    break;
                case ChartChangeMode.DrawGannLine:
                    graphics = new GraphicsGannFanLine(StartIndex, EndIndex, color);
                    break;
                case ChartChangeMode.DrawRectangle:
                    // The rectangle and ellipse start with zero coordinates, and the line starts
                    // with both ends at the origin. Their real place comes from the StartIndex and
                    // EndIndex assigned below.
                    graphics = new GraphicsRectangle(0, 0, 0, 0, LineWidth, color, scale);
                    break;
                case ChartChangeMode.DrawEllipse:
                    graphics = new GraphicsEllipse(0, 0, 0, 0, LineWidth, color, scale);
                    break;
                default:
                    graphics = new GraphicsLine(point, point, LineWidth, color, scale);
                    break;
            }

            graphics.Id = Id;
            graphics.CurrentChartChangeType = CurrentChartChangeType;
            graphics.CurrentGraphicsType = GraphicsType.UserPaint;
            // The golden and Gann constructors were given this object's own indexes, so those are
            // replaced with copies here, which keeps the shape and the copy independent.
            graphics.StartIndex = CopyIndex(StartIndex);
            graphics.EndIndex = CopyIndex(EndIndex);
            graphics.GraphicsLineWidth = LineWidth;
            return graphics;
        }

        public void Update(ISynchronousGraphics graphics)
        {
            // Only a Line is accepted; any other ISynchronousGraphics throws InvalidCastException.
            // Id and CurrentChartChangeType are left unchanged.
            var line = (Line)graphics;
            StartIndex = CopyIndex(line.StartIndex);
            EndIndex = CopyIndex(line.EndIndex);
            Foreground = line.Foreground;
            LineWidth = line.LineWidth;
        }

        public void Move(int offset)
        {
            // Both ends take the same offset through KLineState.MoveIndex, so they move together.
            KLineState.MoveIndex(StartIndex, offset);
            KLineState.MoveIndex(EndIndex, offset);
        }

        /// <summary>
        /// 复制索引，使图形与同步副本互不影响
        /// </summary>
        internal static PointToIndex CopyIndex(PointToIndex index)
        {
            // A null index stays null, so an absent point stays absent in the copy.
            return index == null ? null : new PointToIndex(index);
        }

        internal static Color ParseColor(string color)
        {
            return string.IsNullOrEmpty(color) ? Colors.Red : (Color)ColorConverter.ConvertFromString(color);
        }
    }
}
