/*
 * Undoes and redoes edits to the selected graphics by keeping serialized copies of them. The
 * constructor copies the selection before the change, NewState copies it after, and undo or redo
 * rebuilds graphics from one copy and swaps them in by Id. Redo does nothing until NewState has
 * been called, because Replace returns at once on a null state.
 */
using System.Collections.Generic;
using System.Linq;
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 改变选中图形的状态（位置、大小、颜色、文字等）：创建时记下原状态，改变后调用 NewState 记下新状态。
    /// 没有可序列化副本的图形（江恩角度线、黄金分割线）不在记录之内
    /// </summary>
    public class CommandChangeState : CommandBase
    {
        private readonly List<PropertiesGraphicsBase> oldState;

        private List<PropertiesGraphicsBase> newState;

        public CommandChangeState(DrawingCanvas drawingCanvas)
        {
            oldState = GetSelection(drawingCanvas);
        }

        public void NewState(DrawingCanvas drawingCanvas)
        {
            newState = GetSelection(drawingCanvas);
        }

        public override void Undo(DrawingCanvas drawingCanvas)
        {
            Replace(drawingCanvas, oldState);
        }

        public override void Redo(DrawingCanvas drawingCanvas)
        {
            Replace(drawingCanvas, newState);
        }

        private static List<PropertiesGraphicsBase> GetSelection(DrawingCanvas drawingCanvas)
        {
            // Graphics whose CreateSerializedObject returns null, such as GraphicsKLine, drop out
            // here, so changes to them are not undone.
            return HelperFunctions.GetUserGraphics(drawingCanvas)
                .Where(g => g.IsSelected)
                .Select(g => g.CreateSerializedObject())
                .Where(p => p != null)
                .ToList();
        }

        /// <summary>
        /// 用副本重建的图形替换画布上同一 Id 的图形
        /// </summary>
        private static void Replace(DrawingCanvas drawingCanvas, List<PropertiesGraphicsBase> state)
        {
            if (state == null)
            {
                return;
            }

            var restored = new List<GraphicsBase>();
            foreach (var properties in state)
            {
                // Each undo or redo puts a new instance from CreateGraphics on the canvas, so
                // later edits to that instance never change the stored copies.
                var graphics = properties.CreateGraphics();
                // A negative index is treated as not found, and the rebuilt graphic is then
                // appended at the end instead of taking the old position.
                int index = HelperFunctions.RemoveGraphics(drawingCanvas, properties.Id);
                drawingCanvas.GraphicsList.Insert(index < 0 ? drawingCanvas.Count : index, graphics);
                restored.Add(graphics);
            }

            HelperFunctions.SynchronizeGraphics(drawingCanvas, restored, GraphicsOperation.Add);
        }
    }
}
