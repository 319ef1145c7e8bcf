/*
 * Keeps a drawn polyline as plain properties for XML saving, copying its point array on the way in
 * and again on the way out.
 */
using System.Windows;
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// GraphicsPolyLine 的可序列化副本
    /// </summary>
    public class PropertiesGraphicsPolyLine : PropertiesGraphicsCommon
    {
        public PropertiesGraphicsPolyLine()
        {
        }

        public PropertiesGraphicsPolyLine(GraphicsPolyLine graphics)
            : base(graphics)
        {
            // Point is a struct, so the cloned array holds independent values, and later edits to
            // the drawn polyline do not change this saved copy.
            Points = (Point[])graphics.Points.Clone();
        }

        public Point[] Points { get; set; }

        public override GraphicsBase CreateGraphics()
        {
            // Cloned again so the restored polyline and this object never share one array.
            return Restore(new GraphicsPolyLine((Point[])Points.Clone(), LineWidth, Line.ParseColor(ObjectColor), ActualScale));
        }
    }
}
