/*
 * Covers the whole virtual screen with an overlay where the user drags out a capture rectangle,
 * then moves or resizes it and starts a screenshot stream or a screen recording of that area. The
 * mouse handlers share firstPoint, lastPoint, mouseDown, hasSelected and operationMode. Before a
 * selection exists, moving the mouse shows a cross line, and once a drag passes 15 pixels it sizes
 * the rectangle. The first mouse up fixes the selection, or a 200x200 default, and places the info
 * window and move handle beside it. After that, mouse down picks Move or Size from a hit test, and
 * mouse move applies it. The info window's start event creates the capture on the rectangle;
 * finishing, Escape or StopCapture report back through OnClosed and Canceled.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Utilities;
using Privovex.Utilities.Common;
using Privovex.Video.Drawing;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace Privovex.Video
{
    public partial class CaptureWindow
    {
        /// <summary>
        /// What the current drag does. None means no drag is in progress, so moving only updates
        /// the cursor. Draw marks the first rectangle being dragged out, and Move and Size apply
        /// after a selection exists.
        /// </summary>
        enum OperationMode
        {
            None,
            Move,
            Size,
            Draw
        }

        private IntPtr hoveredHWnd = IntPtr.Zero;
        /// <summary>
        /// Mouse-down position in window coordinates. Drawing uses it as one corner, and
        /// CanDrawCaptureWindow measures the drag threshold from it.
        /// </summary>
        private Point firstPoint;
        /// <summary>
        /// Stays false until the first mouse up fixes the rectangle, and it switches every mouse
        /// handler from drawing to moving or resizing. ResetToInitState clears it again.
        /// </summary>
        private bool hasSelected;

        /// <summary>
        /// Previous mouse position. MouseMove subtracts it from the current point to get per-event
        /// move deltas.
        /// </summary>
        private Point lastPoint;
        /// <summary>
        /// Separates dragging from hovering while the first rectangle is drawn: the rectangle
        /// follows the cursor only while this is true.
        /// </summary>
        private bool mouseDown;
        /// <summary>
        /// Rectangle captured at mouse down after selection. The Move and Size branches of
        /// MouseMove act on it.
        /// </summary>
        private CaptureWindowRectangle operatedRectangle;

        private OperationMode operationMode;
        /// <summary>
        /// Handle number from the last hit test, passed to MoveHandleTo while sizing. It is set to
        /// -1 on mouse up.
        /// </summary>
        private int resizedObjectHandle;

        private IntPtr SelectedHWnd { get; set; }

        private bool IsPaused { get; set; }

        private ScreenCapture screenCapture;
        private ScreenRecord screenRecord;

        /// <summary>
        /// Assigned as the screenshot FrameInterval only when the start event's second flag is
        /// false.
        /// </summary>
        private const int CurrentFrameInterval = 2000;

        /// <summary>
        /// Setting Topmost to false and then true on every layout pass makes the topmost state be
        /// applied again, rather than leaving an unchanged true value.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            Topmost = false;
            Topmost = true;
        }

        public event EventHandler WindowSelected;

        public event EventHandler<GenericEventArgs<CaptureResult>> Canceled;

        public event EventHandler<GenericEventArgs<CaptureResult>> AssignCancel;

        /// <summary>
        /// Wires a one-shot handler to the info window's Canceled. When its data is true, it stops
        /// the capture and the recording and reports success with the output and thumbnail paths
        /// through AssignCancel. When false, it reports a failed result to both handler and
        /// AssignCancel. The handler is also added to Canceled, so OnClosed reaches it as well;
        /// each call adds another pair of subscriptions.
        /// </summary>
        public void AssignCancelEvent(EventHandler<GenericEventArgs<CaptureResult>> handler)
        {
            EventHandler<GenericEventArgs<bool>> closeCaptureHandler = null;
            // Declared as null first so the lambda can refer to itself and unsubscribe on its
            // first run.
            closeCaptureHandler = (sender, args) =>
            {
                SelectCaptureInfoWindow.Canceled -= closeCaptureHandler;

                if (args.Data)
                {
                    // In recording mode screenCapture is null, so StopCapture only clears IsPaused
                    // here; the recording is stopped next and its result is sent through
                    // AssignCancel.
                    StopCapture();
                    if (screenRecord != null)
                    {
                        screenRecord.StopRecording();
                        if (AssignCancel != null)
                        {
                            AssignCancel(this,
                                new GenericEventArgs<CaptureResult>(new CaptureResult(true, screenRecord.OutputPath,
                                    screenRecord.OutputThumbPath)));
                        }
                    }
                }
                else
                {
                    if (handler != null)
                    {
                        handler(this, new GenericEventArgs<CaptureResult>(new CaptureResult(false)));
                    }

                    if (AssignCancel != null)
                    {
                        AssignCancel(this, new GenericEventArgs<CaptureResult>(new CaptureResult(false)));
                    }
                }
            };

            SelectCaptureInfoWindow.Canceled += closeCaptureHandler;

            Canceled += handler;
        }

        public void SetCaptureMode(CaptureMode mode)
        {
            SelectCaptureInfoWindow.SetCaptureMode(mode);
        }

        /// <summary>
        /// Stops the screenshot stream without raising Canceled, so RestartCapture can resume it
        /// later; a recording is not touched.
        /// </summary>
        public void PauseCapture()
        {
            IsPaused = true;

            if (screenCapture != null)
            {
                screenCapture.Stop(false);
            }
        }

        /// <summary>
        /// Raises Canceled through OnClosed only when a screenshot capture exists. Unlike
        /// FinishCapture, it keeps screenCapture set and its handlers attached.
        /// </summary>
        public void StopCapture()
        {
            IsPaused = false;

            if (screenCapture != null)
            {
                screenCapture.Stop(false);

                OnClosed();
            }
        }

        /// <summary>
        /// Always passes false to Start, whereas OnStartCaptureWindow passes the start event's
        /// flag.
        /// </summary>
        public void RestartCapture()
        {
            if (screenCapture != null)
            {
                screenCapture.Start(false);
            }
        }

        public CaptureWindow()
        {
            InitializeComponent();
            // The virtual screen spans all monitors, so the origin can be negative when a monitor
            // lies left of or above the primary one.
            Left = SystemParameters.VirtualScreenLeft;
            Top = SystemParameters.VirtualScreenTop;

            Width = SystemParameters.VirtualScreenWidth;
            Height = SystemParameters.VirtualScreenHeight;

            MouseDown += Canvas_MouseDown;
            MouseMove += Canvas_MouseMove;
            MouseUp += Canvas_MouseUp;

            KeyUp += CaptureWindow_KeyUp;
            LayoutUpdated += OnLayoutUpdated;

            // These subscriptions are removed again in CaptureWindow_OnUnloaded.
            SelectCaptureInfoWindow.ResetInitStateHandler += OnResetInitState;
            SelectCaptureInfoWindow.StartCaptureWindowHandler += OnStartCaptureWindow;

            Cursor = Cursors.Cross;
        }

        private void CaptureWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Escape stops a running screenshot capture and raises Canceled. A recording goes
                // on until the info window ends it, since the recording caller keeps the window.
                if (screenCapture != null)
                {
                    screenCapture.Stop(false);
                }
                SelectedHWnd = IntPtr.Zero;
                OnClosed();
            }
        }

        /// <summary>
        /// Returns to the pre-selection state. Clearing GraphicsList drops the rectangle and cross
        /// line, so the next GetDrawingVisual call creates fresh ones.
        /// </summary>
        private void ResetToInitState()
        {
            hasSelected = false;
            hoveredHWnd = IntPtr.Zero;
            TheCanvas.GraphicsList.Clear();

            // A black brush with alpha 1 of 255 is almost invisible; mouse up later replaces it
            // with Brushes.Transparent.
            Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
            SelectCaptureInfoWindow.Visibility = Visibility.Hidden;
            MoveHandler.Visibility = Visibility.Hidden;
            Cursor = Cursors.Cross;
        }

        /// <summary>
        /// Offsets the cursor by (140, 40) and clamps the result to the window's right and bottom
        /// edges. For example, with Left 0 and Width 1920, a cursor X of 1850 gives 1990, which is
        /// clamped to 1920.
        /// </summary>
        private Point GetCaptureWindowRightBottomPosition(Point currentPoint)
        {
            var result = new Point(currentPoint.X + 140, currentPoint.Y + 40);

            if (result.X > (Left + Width))
            {
                result.X = Left + Width;
            }

            if (result.Y > (Top + Height))
            {
                result.Y = Top + Height;
            }

            return result;
        }


        /// <summary>
        /// Puts the info window right-aligned under the rectangle, below the move handle, and flips
        /// both to the rectangle's top edge when it would pass the window's bottom. Example:
        /// rectangle bottom 1000 and handle height 20 give posY 1024; with Top 0, Height 1080 and
        /// an info height of 80, 1104 exceeds 1080, so posY becomes the rectangle's top.
        /// </summary>
        private void SetWindowPosition()
        {
            var reverseInfoWindow = false;
            SelectCaptureInfoWindow.Visibility = Visibility.Visible;
            var captureRectangle = GetDrawingVisual<CaptureWindowRectangle>();
            //窗口的宽度
            SelectCaptureInfoWindow.CaptureWindowWidth = captureRectangle.Right - captureRectangle.Left;
            //窗口的高度
            SelectCaptureInfoWindow.CaptureWindowHeight = captureRectangle.Bottom - captureRectangle.Top;
            //窗口左上角x坐标
            var posX = captureRectangle.Right - SelectCaptureInfoWindow.ActualWidth;
            // Clamped at 0 so a rectangle narrower than the info window near the left edge does
            // not push it to a negative margin.
            if (posX < 0)
                posX = 0;

            //窗口左上角y坐标
            var posY = captureRectangle.Bottom + MoveHandler.Height + 4;
            if (posY + SelectCaptureInfoWindow.Height > (Top + Height))
            {
                posY = captureRectangle.Top;
                reverseInfoWindow = true;
            }

            Thickness newMargin = new Thickness(posX,posY, 0, 0);

            SelectCaptureInfoWindow.Margin = newMargin;
            MoveHandler.Visibility = Visibility.Visible;

            //##中间位置
            var centerX = (captureRectangle.Left + captureRectangle.Right) / 2;

            // Centers the handle horizontally on the rectangle and clamps it at 0 on the left.
            var moveHandlerPosX = centerX - (MoveHandler.Width / 2);
            if (moveHandlerPosX < 0)
                moveHandlerPosX = 0;

            var moveHandlerPosY = captureRectangle.Bottom + 2;
            if (reverseInfoWindow)
            {
                moveHandlerPosY = captureRectangle.Top;
            }

            newMargin = new Thickness(moveHandlerPosX, moveHandlerPosY, 0, 0);

            MoveHandler.Margin = newMargin;
        }

        /// <summary>
        /// Forwards each ScreenCapture frame to ShowCaptureImage subscribers. The bitmap is passed
        /// by ref, so a subscriber may replace the variable.
        /// </summary>
        private void Player_NewFrame(object sender, ref Bitmap bitmap)
        {
            OnShowCaptureImage(ref bitmap);
        }

        public event NewFrameHandler ShowCaptureImage;

        protected virtual void OnShowCaptureImage(ref Bitmap bitmap)
        {
            NewFrameHandler handler = ShowCaptureImage;
            if (handler != null) handler(this, ref bitmap);
        }

        private void DrawCameraArea(CaptureWindowRectangle rectangle)
        {
        }

        /// <summary>
        /// Data1 chooses the mode. Screenshot mode streams the rectangle as frames and passes Data2
        /// to Start, setting the 2000 interval when Data2 is false. Recording mode records the
        /// rectangle inset by 3 pixels. Both route PlayingFinished to FinishCapture, and the info
        /// window is repositioned afterwards.
        /// </summary>
        private void OnStartCaptureWindow(object sender, GenericEventArgs<CaptureMode, bool> e)
        {
            IsPaused = false;

            var translateRectangle = GetDrawingVisual<CaptureWindowRectangle>();

            DrawCameraArea(translateRectangle);

            switch (e.Data1)
            {
                case CaptureMode.ScreenShot:
                    screenCapture = new ScreenCapture(translateRectangle);

                    screenCapture.NewFrame += Player_NewFrame;
                    screenCapture.PlayingFinished += FinishCapture;
                    if (!e.Data2)
                    {
                        screenCapture.FrameInterval = CurrentFrameInterval;
                    }
                    screenCapture.Start(e.Data2);
                    break;
                case CaptureMode.ScreenRecord:
                    var captureWindowRectangle = GetCaptureWindowRectangle(translateRectangle);

                    screenRecord = new ScreenRecord(captureWindowRectangle);
                    screenRecord.ScreenCapture.PlayingFinished += FinishCapture;
                    screenRecord.StartRecording();

                    break;
                default:
                    break;
            }

            SetWindowPosition();
        }

        /// <summary>
        /// Detaches the handlers so a later finish cannot run this again, and nulls screenCapture
        /// so Pause, Stop and Escape skip it. screenRecord is kept, so AssignCancel's handler can
        /// still stop it and read its paths. Canceled is then raised with a failed result.
        /// </summary>
        private void FinishCapture(object sender, EventArgs e)
        {
            if (screenCapture != null)
            {
                screenCapture.NewFrame -= Player_NewFrame;
                screenCapture.PlayingFinished -= FinishCapture;
                screenCapture = null;
            }

            if (screenRecord != null && screenRecord.ScreenCapture != null)
            {
                screenRecord.ScreenCapture.PlayingFinished -= FinishCapture;
            }

            OnClosed();
        }

        /// <summary>
        /// Shrinks the rectangle by 3 on each side, and the casts truncate fractions. Example:
        /// (100,50)-(400,250) becomes x 103, y 53, width 294, height 194.
        /// </summary>
        private Rectangle GetCaptureWindowRectangle(CaptureWindowRectangle captureWindow)
        {
            var left = (int)captureWindow.Left + 3;
            var top = (int)captureWindow.Top + 3;
            var width = (int)(captureWindow.Right - captureWindow.Left) - 6;
            var height = (int)(captureWindow.Bottom - captureWindow.Top) - 6;

            return new Rectangle(left, top, width, height);
        }

        private void OnResetInitState(object sender, EventArgs e)
        {
            ResetToInitState();
        }

        /// <summary>
        /// Each axis moves only if the whole rectangle stays strictly inside the window; otherwise
        /// that axis is left as it was. So a diagonal drag against one edge still slides along the
        /// other axis.
        /// </summary>
        private void MoveCaptureWindow(CaptureWindowRectangle rectangle, double movedX, double movedY)
        {
            if (rectangle.Left + movedX > (Left) && rectangle.Right + movedX < (Left + Width))
            {
                rectangle.Left = rectangle.Left + movedX;
                rectangle.Right = rectangle.Right + movedX;
            }

            if (rectangle.Top + movedY > (Top) && rectangle.Bottom + movedY < (Top + Height))
            {
                rectangle.Top = rectangle.Top + movedY;
                rectangle.Bottom = rectangle.Bottom + movedY;
            }

            rectangle.Draw(true, false);
        }

        /// <summary>
        ///     ##绘制十字坐标线
        /// </summary>
        private void DrawCrossLine(Point centerPoint)
        {
            // Both lines span the full window through the given point, and the first CrossLine in
            // the list is reused.
            var crossLine = GetDrawingVisual<CrossLine>();

            crossLine.LeftPoint = new Point(Left, centerPoint.Y);
            crossLine.RightPoint = new Point(Left + Width, centerPoint.Y);

            crossLine.TopPoint = new Point(centerPoint.X, Top);
            crossLine.BottomPoint = new Point(centerPoint.X, Top + Height);

            crossLine.Draw();
        }

        /// <summary>
        /// Returns the first visual of type T in the list, creating and adding one when none
        /// exists, so callers never receive null.
        /// </summary>
        private T GetDrawingVisual<T>() where T : DrawingVisual, new()
        {
            T result = null;
            foreach (var d in TheCanvas.GraphicsList)
            {
                result = d as T;
                if (result != null)
                    break;
            }

            if (result == null)
            {
                result = new T();
                TheCanvas.AddVisual(result);
            }

            return result;
        }

        private void DeleteDrawingVisual<T>() where T : DrawingVisual, new()
        {
            var list = TheCanvas.GraphicsList;

            // Runs backwards so that RemoveAt does not shift unvisited items; every visual of type
            // T is removed.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                var visual = list[i] as T;
                if (visual != null)
                {
                    list.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Reports the first rectangle whose MakeHitTest gives a handle above 0; on a miss
        /// handleNumber stays -1 and the result is false.
        /// </summary>
        private bool GetSelectedRectangle(Point p, out int handleNumber)
        {
            handleNumber = -1;
            // hit test
            foreach (var visual in TheCanvas.GraphicsList)
            {
                var rect = visual as CaptureWindowRectangle;
                if (rect != null)
                {
                    var handle = rect.MakeHitTest(p);

                    if (handle > 0)
                    {
                        handleNumber = handle;
                        return true;
                    }
                }
            }

            return false;
        }

        protected void OnWindowSelected()
        {
            if (WindowSelected != null)
            {
                WindowSelected(this, EventArgs.Empty);
            }
        }

        protected void OnClosed()
        {
            if (Canceled != null)
            {
                Canceled(this, new GenericEventArgs<CaptureResult>(new CaptureResult(false)));
            }
        }

        private void CaptureWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            SelectCaptureInfoWindow.ResetInitStateHandler -= OnResetInitState;
            SelectCaptureInfoWindow.StartCaptureWindowHandler -= OnStartCaptureWindow;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Before selection it starts drawing. After selection, the right button or a press on
        /// MoveHandler means Move; otherwise the hit-tested handle decides, and a miss leaves None,
        /// so the drag changes nothing. The mouse is captured so moves outside the canvas still
        /// arrive.
        /// </summary>
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var currentPoint = e.GetPosition(this);

            firstPoint = currentPoint;
            lastPoint = currentPoint;

            operationMode = OperationMode.None;

            var captureWindowRectangle = GetDrawingVisual<CaptureWindowRectangle>();
            if (hasSelected)
            {
                operatedRectangle = captureWindowRectangle;

                if (e.RightButton == MouseButtonState.Pressed)
                {
                    operationMode = OperationMode.Move;
                }
                else if (MoveHandler.IsMouseOver)
                {
                    operationMode = OperationMode.Move;
                }
                else
                {
                    int handle;
                    if (GetSelectedRectangle(lastPoint, out handle))
                    {
                        if (handle > 0)
                        {
                            // Handle numbers above HandleCount mean the body of the rectangle. For
                            // example, if HandleCount were 8, handle 9 gives Move and handle 3
                            // gives Size.
                            operationMode = handle > captureWindowRectangle.HandleCount
                                ? OperationMode.Move
                                : OperationMode.Size;
                            resizedObjectHandle = handle;
                        }
                    }
                }
            }
            else
            {
                //start to draw
                captureWindowRectangle.Draw(false, true);
            }

            if (operationMode == OperationMode.Move)
            {
                Cursor = Cursors.SizeAll;
            }

            TheCanvas.CaptureMouse();
            mouseDown = true;
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves with the middle button held are ignored, and lastPoint is not updated for
            // them.
            if (e.MiddleButton == MouseButtonState.Pressed)
                return;

            //##保存按下时处理的位置
            var currentPoint = e.GetPosition(this);
            var movedX = currentPoint.X - lastPoint.X;
            var movedY = currentPoint.Y - lastPoint.Y;
            lastPoint = currentPoint;

            var screenCursorPos = PointToScreen(currentPoint);

            var captureWindowRectangle = GetDrawingVisual<CaptureWindowRectangle>();
            if (hasSelected)
            {
                switch (operationMode)
                {
                    case OperationMode.None:
                        // When the hit test misses, the cursor is set to null; a hit with no
                        // handle cursor falls back to Arrow.
                        Cursor cursor = null;
                        int handle;
                        if (GetSelectedRectangle(currentPoint, out handle))
                        {
                            if (handle > 0)
                            {
                                cursor = handle > captureWindowRectangle.HandleCount
                                    ? Cursors.SizeAll
                                    : captureWindowRectangle.GetHandleCursor(handle);
                            }

                            if (cursor == null)
                            {
                                cursor = Cursors.Arrow;
                            }
                        }

                        Cursor = cursor;
                        break;
                    case OperationMode.Size:
                        if (operatedRectangle != null)
                        {
                            operatedRectangle.MoveHandleTo(currentPoint, resizedObjectHandle);
                        }

                        // Called on every resize or move step so the info window and handle keep
                        // following the rectangle.
                        SetWindowPosition();
                        break;
                    case OperationMode.Move:
                        if (operatedRectangle != null)
                        {
                            MoveCaptureWindow(operatedRectangle, movedX, movedY);
                        }

                        SetWindowPosition();
                        break;
                }
            }
            else
            {
                // Drawing works in DPI-adjusted screen coordinates, while the 15-pixel threshold
                // below is checked on the raw window point.
                var dpiSafeCursorPos = CommonFuntions.GetDpiSafeLocation(screenCursorPos, isAdjustGPUResolution: false);

                captureWindowRectangle.CaptureWindowRightBottomPosition =
                    GetCaptureWindowRightBottomPosition(dpiSafeCursorPos);

                // Until the drag passes the threshold, the cross line keeps following the cursor
                // and Draw gets false as its first argument.
                var isDrawRectangle = mouseDown;
                if (mouseDown)
                {
                    if (!CanDrawCaptureWindow(currentPoint))
                    {
                        DrawCrossLine(dpiSafeCursorPos);
                        isDrawRectangle = false;
                    }
                    else
                    {
                        DeleteDrawingVisual<CrossLine>();

                        operationMode = OperationMode.Draw;
                        captureWindowRectangle.AdjustRectangle(firstPoint, dpiSafeCursorPos);
                    }
                }
                else
                {
                    DrawCrossLine(dpiSafeCursorPos);
                }

                captureWindowRectangle.Draw(isDrawRectangle, true);
            }
        }

        /// <summary>
        /// Releases the capture and removes the cross line. On the first mouse up it fixes the
        /// selection: a click or a drag of 15 pixels or less gives the default square. The mode and
        /// handle are reset on every release.
        /// </summary>
        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            TheCanvas.ReleaseMouseCapture();
            mouseDown = false;

            DeleteDrawingVisual<CrossLine>();

            var currentPoint = e.GetPosition(this);

            if (!hasSelected)
            {
                //##如果不是选择状态下
                var captureWindowRectangle = GetDrawingVisual<CaptureWindowRectangle>();

                if (!CanDrawCaptureWindow(currentPoint))
                {
                    //##默认加载一个200*200大小的捕获区域
                    var centerPoint = new Point(Width / 2, Height / 2);

                    var dpiSafeCursorPos = CommonFuntions.GetDpiSafeLocation(centerPoint, isAdjustGPUResolution: false);

                    captureWindowRectangle.AdjustRectangle(
                        new Point(dpiSafeCursorPos.X - 100, dpiSafeCursorPos.Y - 100),
                        new Point(dpiSafeCursorPos.X + 100, dpiSafeCursorPos.Y + 100));
                }

                captureWindowRectangle.IsSelected = true;
                captureWindowRectangle.Draw(true, false);

                hasSelected = true;

                SetWindowPosition();
            }

            resizedObjectHandle = -1;
            operationMode = OperationMode.None;
            Cursor = Cursors.Arrow;

            //##选中捕获区域设置背景色为透明
            Background = Brushes.Transparent;
        }

        /// <summary>
        ///     移动的距离是大于15
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool CanDrawCaptureWindow(Point p)
        {
            // Either axis is enough. From (100,100), the point (110,116) passes because 16 > 15,
            // while (115,115) does not.
            return Math.Abs(p.X - firstPoint.X) > 15 || Math.Abs(p.Y - firstPoint.Y) > 15;
        }
    }
}
