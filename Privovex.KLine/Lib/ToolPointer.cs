/*
 * Pointer tool that selects, moves and resizes user-drawn shapes and draws a box for group
 * selection. OnMouseDown hit-tests from the top and picks a mode: Size on a handle, Move on a
 * body, or GroupSelection on empty space; OnMouseMove acts on that mode; OnMouseUp either selects
 * what the box touches or, if anything moved, recomputes data positions, records one undo command
 * and synchronizes. The fields carry one gesture's state from press to release and are reset at
 * its end.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 指针工具：选择、移动、拖动控制点改变大小、拖出矩形框选；只处理用户绘制的图形
    /// </summary>
    public class ToolPointer : Tool
    {
        /// <summary>
        /// None also means no gesture in progress, in which case moves only update the cursor.
        /// </summary>
        private enum SelectionMode
        {
            None,
            Move,
            Size,
            GroupSelection
        }

        private SelectionMode selectMode = SelectionMode.None;

        /// <summary>
        /// The shape whose handle is dragged; only used in Size mode.
        /// </summary>
        private GraphicsBase resizedGraphics;

        /// <summary>
        /// Handle number returned by the hit test, passed back to MoveHandleTo while dragging.
        /// </summary>
        private int handleNumber;

        /// <summary>
        /// Previous pointer position, used to turn each move into a step relative to the last one.
        /// </summary>
        private Point lastPoint;

        /// <summary>
        /// Stays false for a plain click, so a click adds no history entry and sends nothing.
        /// </summary>
        private bool wasMoved;

        /// <summary>
        /// Captures the canvas state at press time; completed and recorded only if something moved.
        /// </summary>
        private CommandChangeState commandChangeState;

        /// <summary>
        /// The dashed box shown during group selection; null otherwise.
        /// </summary>
        private SelectionRectangle selectionRectangle;

        public override void OnMouseDown(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(drawingCanvas);
            // Resets the mode so a stale mode from an unfinished gesture cannot carry over.
            selectMode = SelectionMode.None;
            wasMoved = false;

            // 失去鼠标捕获而未松开时留下的选择框
            if (selectionRectangle != null)
            {
                drawingCanvas.GraphicsList.Remove(selectionRectangle);
            }

            // 自上而下找第一个命中的图形：命中控制点则调整大小，命中图形则移动
            foreach (var graphics in HelperFunctions.GetUserGraphics(drawingCanvas).AsEnumerable().Reverse())
            {
                // A positive result is a handle number, 0 is a hit on the body, and a negative one
                // is a miss.
                int hit = graphics.MakeHitTest(point);
                if (hit > 0)
                {
                    selectMode = SelectionMode.Size;
                    resizedGraphics = graphics;
                    handleNumber = hit;
                    break;
                }

                if (hit == 0)
                {
                    selectMode = SelectionMode.Move;
                    // An already selected shape keeps the other selected shapes, so dragging it
                    // moves the whole group.
                    if (!graphics.IsSelected)
                    {
                        HelperFunctions.UnselectAll(drawingCanvas);
                        graphics.IsSelected = true;
                    }

                    break;
                }
            }

            if (selectMode == SelectionMode.None)
            {
                HelperFunctions.UnselectAll(drawingCanvas);
                // Starts as a zero-size box at the press point; moves stretch its End.
                selectionRectangle = new SelectionRectangle { Start = point, End = point, ActualScale = drawingCanvas.ActualScale };
                drawingCanvas.GraphicsList.Add(selectionRectangle);
                selectMode = SelectionMode.GroupSelection;
            }
            else
            {
                // Taken before any change so undo can return to this state.
                commandChangeState = new CommandChangeState(drawingCanvas);
            }

            lastPoint = point;
            // Captured so the drag continues outside the canvas.
            drawingCanvas.CaptureMouseOperation();
        }

        public override void OnMouseMove(DrawingCanvas drawingCanvas, MouseEventArgs e)
        {
            var point = e.GetPosition(drawingCanvas);

            // Covers hovering and moves after a release whose mouse up never came.
            if (selectMode == SelectionMode.None || e.LeftButton != MouseButtonState.Pressed)
            {
                SetHoverCursor(drawingCanvas, point);
                return;
            }

            switch (selectMode)
            {
                case SelectionMode.Move:
                    // Relative step, e.g. from (10,10) to (13,8) every selected shape moves by
                    // (3,-2).
                    double deltaX = point.X - lastPoint.X;
                    double deltaY = point.Y - lastPoint.Y;
                    // A zero step changes nothing and does not count as moving.
                    if (deltaX != 0 || deltaY != 0)
                    {
                        foreach (var graphics in HelperFunctions.GetUserGraphics(drawingCanvas).Where(g => g.IsSelected))
                        {
                            graphics.Move(deltaX, deltaY);
                        }

                        wasMoved = true;
                    }

                    break;
                case SelectionMode.Size:
                    // Only the shape whose handle was hit is resized, even when others are
                    // selected.
                    resizedGraphics.MoveHandleTo(point, handleNumber);
                    wasMoved = true;
                    break;
                case SelectionMode.GroupSelection:
                    // Handle 2 moves the box's End, so the box spans from the press point to the
                    // pointer.
                    selectionRectangle.MoveHandleTo(point, 2);
                    break;
            }

            // Updated in every mode so the next Move step is measured from here.
            lastPoint = point;
        }

        public override void OnMouseUp(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            // A release without a matching press does nothing.
            if (selectMode == SelectionMode.None)
            {
                return;
            }

            if (selectMode == SelectionMode.GroupSelection)
            {
                // Rect built from two points covers both whatever the drag direction, so dragging
                // up and left works too.
                var rectangle = new Rect(selectionRectangle.Start, selectionRectangle.End);
                drawingCanvas.GraphicsList.Remove(selectionRectangle);
                selectionRectangle = null;

                // Shapes were all unselected at press time, so the result is exactly the shapes
                // the box touches.
                foreach (var graphics in HelperFunctions.GetUserGraphics(drawingCanvas))
                {
                    if (graphics.IntersectsWith(rectangle))
                    {
                        graphics.IsSelected = true;
                    }
                }
            }
            else if (wasMoved)
            {
                if (selectMode == SelectionMode.Size)
                {
                    // Only resizing can leave corners reversed; moving keeps their order.
                    resizedGraphics.Normalize();
                }

                // 移动或调整后的图形重新换算数据位置，记入撤销记录并同步
                var changed = HelperFunctions.GetUserGraphics(drawingCanvas).Where(g => g.IsSelected).ToList();
                foreach (var graphics in changed)
                {
                    HelperFunctions.UpdateGraphicsIndex(drawingCanvas, graphics);
                }

                // Completes the command with the state after the change, then records it as one
                // undo step.
                commandChangeState.NewState(drawingCanvas);
                drawingCanvas.AddCommandToHistory(commandChangeState);
                HelperFunctions.SynchronizeGraphics(drawingCanvas, changed, GraphicsOperation.Change);
            }

            // Cleared after every gesture so the next press starts fresh.
            selectMode = SelectionMode.None;
            resizedGraphics = null;
            commandChangeState = null;
            drawingCanvas.OperateAfterReleaseMouse();
        }

        public override void SetCursor(DrawingCanvas drawingCanvas)
        {
            drawingCanvas.Cursor = HelperFunctions.DefaultCursor;
        }

        /// <summary>
        /// Picks the cursor for the topmost shape under the pointer: move cursor on a body, the
        /// handle's own cursor on a handle, default otherwise.
        /// </summary>
        private static void SetHoverCursor(DrawingCanvas drawingCanvas, Point point)
        {
            var cursor = HelperFunctions.DefaultCursor;
            foreach (var graphics in HelperFunctions.GetUserGraphics(drawingCanvas).AsEnumerable().Reverse())
            {
                int hit = graphics.MakeHitTest(point);
                if (hit >= 0)
                {
                    // 0 is a body hit; positive values are handle numbers.
                    cursor = hit == 0 ? Cursors.SizeAll : graphics.GetHandleCursor(hit);
                    break;
                }
            }

            drawingCanvas.Cursor = cursor;
        }

        /// <summary>
        /// 框选时的虚线框
        /// </summary>
        private class SelectionRectangle : GraphicsBase
        {
            public override void Draw(DrawingContext drawingContext)
            {
                // Pen width comes from ActualLineWidth, so the dashes follow the current scale.
                var pen = new Pen(Brushes.Gray, ActualLineWidth) { DashStyle = DashStyles.Dash };
                drawingContext.DrawRectangle(null, pen, new Rect(Start, End));
            }

            public override bool Contains(Point point)
            {
                // Never hit, so hovering and clicking pass through it.
                return false;
            }

            public override bool IntersectsWith(Rect rectangle)
            {
                // Never caught by a group selection, including its own.
                return false;
            }

            public override Point GetHandle(int handleNumber)
            {
                // Every handle maps to End, the corner that follows the pointer.
                return End;
            }

            public override PropertiesGraphicsBase CreateSerializedObject()
            {
                // Null makes the save helper skip it.
                return null;
            }
        }
    }
}
