/*
 * Turns mouse and keyboard input into tool calls, crosshair moves, and zoom or pan requests queued
 * on the current chart's DrawingOperationQueue. A press records lastPoint, and each right-drag
 * move queues the X distance since the previous position, so pans arrive as small increments.
 * CaptureMouseOperation starts a captured drawing, and OperateAfterReleaseMouse ends it by
 * resetting the tool, cursor and capture and drawing buffered realtime data.
 * CancelCurrentOperation, reached through Escape or lost capture, first removes the unfinished
 * graphic.
 */
using System.Windows;
using System.Windows.Input;
using Privovex.KLine.Utilities;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    public partial class DrawingCanvas
    {
        /// <summary>
        /// An anchor shared by MouseDown and right-drag MouseMove; it is reset on each press and
        /// advanced after each pan step.
        /// </summary>
        private Point lastPoint = new Point(0, 0);

        /// <summary>
        /// Only the sign of Delta matters, so one zoom step is queued per wheel event whatever its
        /// size. A Delta of 0 is ignored and left unhandled; setting Handled stops the bubbling
        /// wheel event from reaching parent elements.
        /// </summary>
        private void DrawingCanvas_MouseWheel(object sender, MouseWheelEventArgs mouseWheelEventArgs)
        {
            if (!IsAllowedOperateChart)
            {
                return;
            }

            ScaleMode scaleMode;

            if (mouseWheelEventArgs.Delta < 0)
            {
                scaleMode = ScaleMode.ZoomOut;
            }
            else if (mouseWheelEventArgs.Delta > 0)
            {
                scaleMode = ScaleMode.ZoomIn;
            }
            else
            {
                return;
            }

            var state = new OperateCanvasState
                         {
                             DrawingType = CurrentDrawingChart.CurrentDrawingType,
                             Operation = DrawingOperation.Zoom, 
                             ScaleMode = scaleMode 
                         };
            CurrentDrawingChart.DrawingOperationQueue.AddOperation(state);
            mouseWheelEventArgs.Handled = true;
        }


        /// <summary>
        /// False until both a chart and a SynchronizationState exist and their drawing types agree;
        /// for example, a KLine chart with a TimeSharing state gets no mouse presses.
        /// </summary>
        public bool CanDraw()
        {
            if (CurrentDrawingChart == null || SynchronizationState == null)
            {
                return false;
            }

            if (CurrentDrawingChart.CurrentDrawingType != SynchronizationState.DrawingType)
            {
                return false;
            }

            return true;
        }

        private void DrawingCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (tools[(int)Tool] == null || !CanDraw())
            {
                return;
            }

            // Taking focus here lets the arrow, zoom and Escape keys reach KeyDown afterwards.
            Focus();
            isMove = false;
            lastPoint = e.GetPosition(this);

            if (e.ChangedButton == MouseButton.Left)
            {
                // WPF raises the first click with ClickCount 1 before this one, so that press has
                // already gone through the single-click branch. A double click edits text under
                // the pointer if possible, otherwise toggles the crosshair, which is drawn only
                // inside the valid region.
                if (e.ClickCount == 2)
                {
                    if (!HandleDoubleClick(e))
                    {
                        if (CurrentDrawingChart.CurrentCrossLine == null)
                        {
                            if (CurrentDrawingChart.IsInValidRegion(lastPoint))
                            {
                                CurrentDrawingChart.DrawCrossLine(lastPoint, true);
                            }
                        }
                        else
                        {
                            CurrentDrawingChart.ClearCrossLine();
                        }
                    }
                }
                else if (IsAllowedOperateChart)
                {
                    tools[(int)Tool].OnMouseDown(this, e);
                }
                
                // Runs after any left press, including the crosshair toggle.
                UpdateState();
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                isRightButtonPressed = true;
            }
        }
        private void DrawingCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            CurrentMousePosition = e.GetPosition(this);

            // 第一个图表建立之前没有可操作的对象
            if (tools[(int)Tool] == null || CurrentDrawingChart == null)
            {
                return;
            }

            // A released right button ends any pan, so a later right press is needed to start a
            // new one.
            if (e.RightButton == MouseButtonState.Released)
            {
                isRightButtonPressed = false;
                isMove = false;
            }
            else if (e.RightButton == MouseButtonState.Pressed && isRightButtonPressed)
            {
                if (HasCrossLine())
                {
                    CurrentDrawingChart.MoveCrossLine(CurrentMousePosition);
                }

                if (IsAllowedOperateChart)
                {
                    // The span is incremental: with lastPoint.X at 100 and the pointer at 112, the
                    // queued move is 12, and lastPoint then becomes 112 for the next step.
                    double span = CurrentMousePosition.X - lastPoint.X;
                    
                    isMove = true;

                    var state = new OperateCanvasState
                        {
                            DrawingType = CurrentDrawingChart.CurrentDrawingType,
                            Operation = DrawingOperation.Move, 
                            MoveSpan = span
                        };

                    CurrentDrawingChart.DrawingOperationQueue.AddOperation(state);
                    
                    Cursor = Cursors.SizeAll;
                }

                lastPoint = CurrentMousePosition;
            }

            // Tool moves run only while the middle and right buttons are up; a left-button drag
            // still reaches the tool.
            if (e.MiddleButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released)
            {
                if (HasCrossLine())
                {
                    CurrentDrawingChart.MoveCrossLine(CurrentMousePosition);
                }
                
                tools[(int)Tool].OnMouseMove(this, e);               

                UpdateState();
            }          
        }

        /// <summary>
        /// 键盘移动十字线越过画面边缘时，图表只记下目标位置而还没有画出十字线
        /// </summary>
        private bool HasCrossLine()
        {
            var crossLine = CurrentDrawingChart.CurrentCrossLine;
            return crossLine != null && crossLine.HorizontalLine != null;
        }

        private void DrawingCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (tools[(int)Tool] == null)
            {
                return;
            }

            // isMove was set by a pan during this drag, so the menu opens only for a right click
            // without movement.
            if (e.ChangedButton == MouseButton.Right)
            {
                if (!isMove)
                {
                    ShowContextMenu(e);
                }
                isRightButtonPressed = false;
            }
            else if (e.ChangedButton == MouseButton.Left)
            {
                // UpdateState follows so a finished drawing is reflected in the Can* flags.
                tools[(int)Tool].OnMouseUp(this, e);
                UpdateState();
            }
        }

        /// <summary>
        /// Escape cancels only during a captured drawing and then falls through to the later
        /// checks, which ignore it. Left and Right move the crosshair one step even when chart
        /// operation is off, passing the flag along; Up and Down zoom only when operation is
        /// allowed.
        /// </summary>
        private void DrawingCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && IsMouseCaptured)
            {
                CancelCurrentOperation();
                UpdateState();
                e.Handled = true;
            }

            if (CurrentDrawingChart == null)
            {
                return;
            }

            if (e.Key == Key.Right)
            {
                CurrentDrawingChart.MoveCrossLineByKeyboard(1, CurrentMousePosition, IsAllowedOperateChart);
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Left)
            {
                CurrentDrawingChart.MoveCrossLineByKeyboard(-1, CurrentMousePosition, IsAllowedOperateChart);
                e.Handled = true;
                return;
            }

            if (!IsAllowedOperateChart)
            {
                return;
            }

            if (e.Key == Key.Up)
            {
                var state = new OperateCanvasState
                    {
                        DrawingType = CurrentDrawingChart.CurrentDrawingType,
                        Operation = DrawingOperation.Zoom, 
                        ScaleMode = ScaleMode.ZoomIn
                    };

                CurrentDrawingChart.DrawingOperationQueue.AddOperation(state);

                e.Handled = true;
                return;
            }

            if (e.Key == Key.Down)
            {
                var state = new OperateCanvasState
                    {
                        DrawingType = CurrentDrawingChart.CurrentDrawingType,
                        Operation = DrawingOperation.Zoom, 
                        ScaleMode = ScaleMode.ZoomOut
                    };

                CurrentDrawingChart.DrawingOperationQueue.AddOperation(state);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shares CancelCurrentOperation with Escape, so losing capture mid-draw discards the
        /// unfinished graphic the same way.
        /// </summary>
        private void DrawingCanvas_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (IsMouseCaptured)
            {
                CancelCurrentOperation();
                UpdateState();
            }
        }

        /// <summary>
        /// Starts a captured drawing; HasCapturedMouse stays true until OperateAfterReleaseMouse.
        /// </summary>
        public void CaptureMouseOperation()
        {
            HasCapturedMouse = true;

            CaptureMouse();
        }

        /// <summary>
        /// Every finished or cancelled drawing returns the canvas to the Pointer tool, so each
        /// drawing tool produces one graphic and is then dropped.
        /// </summary>
        public void OperateAfterReleaseMouse()
        {
            Cursor = HelperFunctions.DefaultCursor;
            Tool = ToolType.Pointer;
            HasCapturedMouse = false;
            CurrentDrawnGraphics = null;
            ReleaseMouseCapture();

            // Items held in RealtimeDataList are drawn in list order and the list is then emptied,
            // so none is drawn twice.
            var list = CurrentDrawingChart.RealtimeDataList;
            if (list != null)
            {
                foreach (var data in list)
                {
                    CurrentDrawingChart.DrawRealtimeData(data);
                }

                CurrentDrawingChart.RealtimeDataList.Clear();
            }
        }

        /// <summary>
        /// Removes the in-progress graphic without an undo entry, then performs the same reset as a
        /// finished operation.
        /// </summary>
        public void CancelCurrentOperation()
        {
            if (CurrentDrawnGraphics != null)
            {
                graphicsList.Remove(CurrentDrawnGraphics);
            }

            OperateAfterReleaseMouse();
        }
    }
}
