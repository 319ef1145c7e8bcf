/*
 * Deletes the user-drawn graphics chosen by a filter and lets the deletion be undone. The
 * constructor scans the canvas and records each match with its list position. Redo takes the
 * recorded graphics off by Id, undo puts them back at those positions, and both report the
 * graphics through SynchronizeGraphics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 删除选中的图形；须在删除之前创建
    /// </summary>
    public class CommandDelete : CommandBase
    {
        /// <summary>
        /// 被删除的图形及其在画布列表中的位置（按位置升序）
        /// </summary>
        private readonly List<Tuple<int, GraphicsBase>> deletedGraphics = new List<Tuple<int, GraphicsBase>>();

        public CommandDelete(DrawingCanvas drawingCanvas)
            : this(drawingCanvas, g => g.IsSelected)
        {
        }

        protected CommandDelete(DrawingCanvas drawingCanvas, Func<GraphicsBase, bool> filter)
        {
            for (int i = 0; i < drawingCanvas.Count; i++)
            {
                var graphics = drawingCanvas[i];
                // Only UserPaint graphics are taken, so Background frame lines and texts are never
                // recorded.
                if (graphics.CurrentGraphicsType == GraphicsType.UserPaint && filter(graphics))
                {
                    deletedGraphics.Add(Tuple.Create(i, graphics));
                }
            }
        }

        public override void Undo(DrawingCanvas drawingCanvas)
        {
            foreach (var item in deletedGraphics)
            {
                HelperFunctions.RemoveGraphics(drawingCanvas, item.Item2.Id);
                // Entries are in ascending index order, so earlier inserts restore the positions
                // that later ones count on. Math.Min appends when the canvas is now shorter; for
                // example, index 7 on a 5-item list inserts at 5.
                drawingCanvas.GraphicsList.Insert(Math.Min(item.Item1, drawingCanvas.Count), item.Item2);
            }

            HelperFunctions.SynchronizeGraphics(drawingCanvas, deletedGraphics.Select(item => item.Item2), GraphicsOperation.Add);
        }

        public override void Redo(DrawingCanvas drawingCanvas)
        {
            foreach (var item in deletedGraphics)
            {
                HelperFunctions.RemoveGraphics(drawingCanvas, item.Item2.Id);
            }

            HelperFunctions.SynchronizeGraphics(drawingCanvas, deletedGraphics.Select(item => item.Item2), GraphicsOperation.Delete);
        }
    }
}
