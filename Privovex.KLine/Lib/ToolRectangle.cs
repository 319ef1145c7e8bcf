/*
 * Rectangle tool: creates a rectangle with both corners at the press point, which the drag then
 * stretches.
 */
using System.Windows;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 矩形工具
    /// </summary>
    public class ToolRectangle : ToolObject
    {
        protected override GraphicsBase CreateGraphics(DrawingCanvas drawingCanvas, Point point)
        {
            // Zero size at first; ToolObject moves the second corner, and the change type marks it
            // as a rectangle.
            return new GraphicsRectangle(point.X, point.Y, point.X, point.Y, drawingCanvas.LineWidth, drawingCanvas.ObjectColor, drawingCanvas.ActualScale)
            {
                CurrentChartChangeType = ChartChangeMode.DrawRectangle
            };
        }
    }
}
