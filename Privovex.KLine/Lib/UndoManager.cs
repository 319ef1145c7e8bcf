/*
 * Linear undo and redo history: commands sit in a list, and nextUndo points at the last applied
 * one. New commands drop everything after it, undo and redo step it back and forth, and each
 * change re-places user graphics, marks the canvas dirty and raises StateChanged.
 */
using System;
using System.Collections.Generic;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 撤销与重做的历史记录
    /// </summary>
    public class UndoManager
    {
        /// <summary>
        /// Passed to each command's Undo and Redo.
        /// </summary>
        private readonly DrawingCanvas drawingCanvas;

        /// <summary>
        /// Commands after nextUndo have been undone and can be redone.
        /// </summary>
        private readonly List<CommandBase> historyList = new List<CommandBase>();

        /// <summary>
        /// 下一个要撤销的命令的位置，-1 表示没有
        /// </summary>
        private int nextUndo = -1;

        public UndoManager(DrawingCanvas drawingCanvas)
        {
            this.drawingCanvas = drawingCanvas;
        }

        public event EventHandler StateChanged;

        /// <summary>
        /// True whenever at least one applied command remains.
        /// </summary>
        public bool CanUndo
        {
            get { return nextUndo >= 0; }
        }

        public bool CanRedo
        {
            // E.g. with 3 commands and nextUndo 0, two commands can be redone.
            get { return nextUndo < historyList.Count - 1; }
        }

        /// <summary>
        /// 清空历史（保存、载入）之后是否有过改动
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// After a clear, undo and redo are both unavailable and the canvas counts as unchanged.
        /// </summary>
        public void ClearHistory()
        {
            historyList.Clear();
            nextUndo = -1;
            IsDirty = false;
            RaiseStateChanged();
        }

        /// <summary>
        /// 新命令使已撤销的命令不能再重做
        /// </summary>
        public void AddCommandToHistory(CommandBase command)
        {
            // Drops the undone tail: with 5 commands and nextUndo 2, indexes 3 and 4 go; with
            // nextUndo -1 the whole list goes.
            historyList.RemoveRange(nextUndo + 1, historyList.Count - nextUndo - 1);
            historyList.Add(command);
            nextUndo = historyList.Count - 1;
            IsDirty = true;
            RaiseStateChanged();
        }

        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }

            // The command is undone first, then the pointer steps back to the one before it.
            historyList[nextUndo].Undo(drawingCanvas);
            nextUndo--;
            AfterChange();
        }

        public void Redo()
        {
            if (!CanRedo)
            {
                return;
            }

            // The command just after the pointer is redone, then the pointer moves onto it.
            historyList[nextUndo + 1].Redo(drawingCanvas);
            nextUndo++;
            AfterChange();
        }

        /// <summary>
        /// 恢复的图形按其数据位置重新定位到当前画面
        /// </summary>
        private void AfterChange()
        {
            // Re-places user graphics from their data positions after every undo or redo.
            HelperFunctions.RedrawUserGraphics(drawingCanvas);
            // Undo and redo count as changes, so even undoing back to a saved state leaves the
            // canvas dirty.
            IsDirty = true;
            RaiseStateChanged();
        }

        private void RaiseStateChanged()
        {
            // Copied to a local so the check and the call use the same handler.
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
