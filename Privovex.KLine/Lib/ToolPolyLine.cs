/*
 * Polyline tool that records the path while the left button is held: each move appends a point,
 * and a path whose points are all equal is discarded.
 */
using System.Linq;
using System.Windows;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 折线（颈线）工具：按住左键拖动时逐点画线
    /// </summary>
    public class ToolPolyLine : ToolObject
    {
        protected override GraphicsBase CreateGraphics(DrawingCanvas drawingCanvas, Point point)
        {
            // Two equal points make a valid zero-length polyline to start from.
            return new GraphicsPolyLine(new[] { point, point }, drawingCanvas.LineWidth, drawingCanvas.ObjectColor, drawingCanvas.ActualScale);
        }

        /// <summary>
        /// Appends rather than moving the end, so the line keeps every point of the drag.
        /// </summary>
        protected override void MoveEnd(GraphicsBase graphics, Point point)
        {
            ((GraphicsPolyLine)graphics).AddPoint(point);
        }

        protected override bool IsEmpty(GraphicsBase graphics)
        {
            var points = ((GraphicsPolyLine)graphics).Points;
            // Empty when every point equals the first, e.g. a press and release without movement
            // leaves two equal points.
            return points.All(p => p == points[0]);
        }
    }
}
