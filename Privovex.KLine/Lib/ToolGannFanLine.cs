/*
 * Gann fan tool: creates a fan line at the press point and rejects it when the drag stays on one
 * bar.
 */
using System.Windows;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 江恩角度线工具
    /// </summary>
    public class ToolGannFanLine : ToolObject
    {
        protected override GraphicsBase CreateGraphics(DrawingCanvas drawingCanvas, Point point)
        {
            // Start and end are the same point; ToolObject moves the end while dragging.
            return new GraphicsGannFanLine(point, point, drawingCanvas.LineWidth, drawingCanvas.ObjectColor, drawingCanvas.ActualScale);
        }

        /// <summary>
        /// 起点与终点落在同一根K线（同一分钟）上时角度线无斜率，不保留
        /// </summary>
        protected override bool IsEmpty(GraphicsBase graphics)
        {
            // Compares data indexes, not pixels, so a drag of several pixels inside one bar still
            // counts as empty. The indexes are current because ToolObject updates them before
            // calling IsEmpty.
            return graphics.StartIndex.XIndex == graphics.EndIndex.XIndex
                   && graphics.StartIndex.IndexOfSection == graphics.EndIndex.IndexOfSection;
        }
    }
}
