/*
 * Base for tools that draw by dragging. OnMouseDown creates the shape through the subclass, marks
 * it as user drawn, adds it to the canvas and captures the mouse; OnMouseMove moves its end while
 * the left button is held; OnMouseUp normalizes it, works out its data position and then either
 * drops it as empty or records it for undo and sends it for synchronization. Subclasses change
 * creation, how a drag moves the shape and what counts as empty.
 */
using System.Windows;
using System.Windows.Input;
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 拖动鼠标绘制图形的工具：按下时创建图形，拖动时移动终点，松开时记录并同步
    /// </summary>
    public abstract class ToolObject : Tool
    {
        /// <summary>
        /// 在 point 处创建起点与终点重合的图形
        /// </summary>
        protected abstract GraphicsBase CreateGraphics(DrawingCanvas drawingCanvas, Point point);

        public override void OnMouseDown(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            // Clears any selection so only the new shape reacts afterwards.
            HelperFunctions.UnselectAll(drawingCanvas);

            var graphics = CreateGraphics(drawingCanvas, e.GetPosition(drawingCanvas));
            // Marked as user drawn, which is what saving and the pointer tool look for.
            graphics.CurrentGraphicsType = GraphicsType.UserPaint;
            drawingCanvas.GraphicsList.Add(graphics);
            // Move and up read the shape from the canvas, so this must be set before any move
            // arrives.
            drawingCanvas.CurrentDrawnGraphics = graphics;
            // Captured so moves and the release are still received when the pointer leaves the
            // canvas.
            drawingCanvas.CaptureMouseOperation();
        }

        public override void OnMouseMove(DrawingCanvas drawingCanvas, MouseEventArgs e)
        {
            var graphics = drawingCanvas.CurrentDrawnGraphics;
            // Moves arriving without the left button held, or with no shape in progress, are
            // ignored.
            if (graphics != null && e.LeftButton == MouseButtonState.Pressed)
            {
                MoveEnd(graphics, e.GetPosition(drawingCanvas));
            }
        }

        public override void OnMouseUp(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            var graphics = drawingCanvas.CurrentDrawnGraphics;
            if (graphics == null)
            {
                return;
            }

            // Normalized first so the data position below is worked out from the final geometry.
            graphics.Normalize();
            // Must come before IsEmpty, since the Gann fan check compares these indexes.
            HelperFunctions.UpdateGraphicsIndex(drawingCanvas, graphics);

            // 没有拖动出大小的图形不保留
            if (IsEmpty(graphics))
            {
                // The empty shape is not added to the undo history or synchronized.
                drawingCanvas.CancelCurrentOperation();
                return;
            }

            // Recorded as an add so undo can remove it.
            drawingCanvas.AddCommandToHistory(new CommandAdd(graphics));
            HelperFunctions.SynchronizeGraphics(drawingCanvas, new[] { graphics }, GraphicsOperation.Add);
            // Lets the canvas finish the mouse operation once the shape has been recorded.
            drawingCanvas.OperateAfterReleaseMouse();
            drawingCanvas.RefreshClip();
        }

        public override void SetCursor(DrawingCanvas drawingCanvas)
        {
            drawingCanvas.Cursor = Cursors.Cross;
        }

        protected virtual void MoveEnd(GraphicsBase graphics, Point point)
        {
            // Handle 2 is the end point here, so dragging moves the end and leaves the start where
            // it was pressed.
            graphics.MoveHandleTo(point, 2);
        }

        protected virtual bool IsEmpty(GraphicsBase graphics)
        {
            // Exact comparison: any pixel of movement makes the shape non-empty.
            return graphics.Start == graphics.End;
        }
    }
}
