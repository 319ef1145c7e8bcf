/*
 * Line tool for several line kinds: the kind passed to the constructor is stamped on every line it
 * creates.
 */
using System.Windows;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 直线、线段、箭头线工具，种类由 ChartChangeMode 指定
    /// </summary>
    public class ToolLine : ToolObject
    {
        /// <summary>
        /// Fixed for the tool's lifetime; one instance always draws one kind.
        /// </summary>
        private readonly ChartChangeMode lineKind;

        public ToolLine(ChartChangeMode kind)
        {
            lineKind = kind;
        }

        protected override GraphicsBase CreateGraphics(DrawingCanvas drawingCanvas, Point point)
        {
            // The line starts with both ends at the press point, and the stored kind tells which
            // sort of line it is.
            return new GraphicsLine(point, point, drawingCanvas.LineWidth, drawingCanvas.ObjectColor, drawingCanvas.ActualScale)
            {
                CurrentChartChangeType = lineKind
            };
        }
    }
}
