/*
 * Ellipse tool: creates an ellipse with both corners at the press point, which the drag then
 * stretches.
 */
using System.Windows;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 椭圆工具
    /// </summary>
    public class ToolEllipse : ToolObject
    {
        protected override GraphicsBase CreateGraphics(DrawingCanvas drawingCanvas, Point point)
        {
            // Both corners start at the click point, so the ellipse has zero size until the end
            // handle is dragged; the change type marks it as an ellipse.
            return new GraphicsEllipse(point.X, point.Y, point.X, point.Y, drawingCanvas.LineWidth, drawingCanvas.ObjectColor, drawingCanvas.ActualScale)
            {
                CurrentChartChangeType = ChartChangeMode.DrawEllipse
            };
        }
    }
}
