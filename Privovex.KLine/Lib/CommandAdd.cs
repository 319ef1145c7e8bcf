/*
 * Records one added graphic so the addition can be undone and redone: undo takes it off the canvas
 * by Id, redo puts the same instance back at the end of the graphics list, and both report the
 * change through SynchronizeGraphics.
 */
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 添加一个图形
    /// </summary>
    public class CommandAdd : CommandBase
    {
        private readonly GraphicsBase addedGraphics;

        public CommandAdd(GraphicsBase graphics)
        {
            addedGraphics = graphics;
        }

        public override void Undo(DrawingCanvas drawingCanvas)
        {
            HelperFunctions.RemoveGraphics(drawingCanvas, addedGraphics.Id);
            HelperFunctions.SynchronizeGraphics(drawingCanvas, new[] { addedGraphics }, GraphicsOperation.Delete);
        }

        public override void Redo(DrawingCanvas drawingCanvas)
        {
            // Removing first keeps a repeated redo from adding the same graphic twice.
            HelperFunctions.RemoveGraphics(drawingCanvas, addedGraphics.Id);
            drawingCanvas.GraphicsList.Add(addedGraphics);
            HelperFunctions.SynchronizeGraphics(drawingCanvas, new[] { addedGraphics }, GraphicsOperation.Add);
        }
    }
}
