/*
 * Base for canvas tools: the canvas passes each mouse down, move and up to the current tool
 * together with itself, and asks the tool to set its cursor.
 */
using System.Windows.Input;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 画布工具的基类：画布把鼠标事件转交给当前工具
    /// </summary>
    public abstract class Tool
    {
        public abstract void OnMouseDown(DrawingCanvas drawingCanvas, MouseButtonEventArgs e);

        public abstract void OnMouseMove(DrawingCanvas drawingCanvas, MouseEventArgs e);

        public abstract void OnMouseUp(DrawingCanvas drawingCanvas, MouseButtonEventArgs e);

        /// <summary>
        /// Called to show the cursor that belongs to this tool.
        /// </summary>
        public abstract void SetCursor(DrawingCanvas drawingCanvas);
    }
}
