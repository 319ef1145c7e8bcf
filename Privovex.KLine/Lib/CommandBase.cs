/*
 * Base for undoable steps: each subclass restores or reapplies its own change on the canvas it is
 * given.
 */
namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 可撤销的操作
    /// </summary>
    public abstract class CommandBase
    {
        public abstract void Undo(DrawingCanvas drawingCanvas);

        public abstract void Redo(DrawingCanvas drawingCanvas);
    }
}
