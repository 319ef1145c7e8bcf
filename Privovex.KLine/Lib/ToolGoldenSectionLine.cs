/*
 * Golden section tool: creates the golden section line at the press point and relies on ToolObject
 * for dragging, the empty-check and recording.
 */
using System.Windows;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 黄金分割线工具
    /// </summary>
    public class ToolGoldenSectionLine : ToolObject
    {
        protected override GraphicsBase CreateGraphics(DrawingCanvas drawingCanvas, Point point)
        {
            // Start and end coincide; a press and release without movement leaves it empty under
            // the base check.
            return new GraphicsGoldenSectionLine(point, point, drawingCanvas.LineWidth, drawingCanvas.ObjectColor, drawingCanvas.ActualScale);
        }
    }
}
