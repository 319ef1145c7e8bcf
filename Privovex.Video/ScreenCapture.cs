/*
 * Captures a screen region on a background thread and passes each frame to NewFrame. Start creates
 * a fresh stop event and thread for each run and remembers the caller's SynchronizationContext;
 * Stop sets that event. The loop reads the region again for every frame and paces itself to
 * FrameInterval. When the capture ends by itself, it posts PlayingFinished back to the starting
 * context.
 */
using System;
using System.Drawing;
using System.Threading;
using Privovex.Log4net;
using Privovex.Video.Drawing;

namespace Privovex.Video
{
    /// <summary>
    /// 屏幕区域截图：后台线程每隔 FrameInterval 毫秒截取一次（GDI，仅 Windows），以 NewFrame 送出
    /// </summary>
    public class ScreenCapture
    {
        private readonly Func<Rectangle> getRegion;
        private ManualResetEvent stopEvent;
        private Thread thread;

        public ScreenCapture(Rectangle region)
        {
            getRegion = () => region;
        }

        /// <summary>
        /// 截取捕获区域内侧（四边各扣 3 像素的边框）；每帧重新读取，区域移动后随之移动
        /// </summary>
        public ScreenCapture(CaptureWindowRectangle rectangle)
        {
            // Coordinates are truncated before the inset: Left 100.6 and Right 300.2 give x 103
            // and width (int)199.6 − 6 = 193. An area under 6 pixels leaves a width or height of
            // zero or less; the Bitmap constructor then throws, which ends the capture.
            getRegion = () => new Rectangle((int)rectangle.Left + 3, (int)rectangle.Top + 3,
                (int)(rectangle.Right - rectangle.Left) - 6, (int)(rectangle.Bottom - rectangle.Top) - 6);
        }

        /// <summary>
        /// 新的一帧，在截图线程上引发；事件返回后位图即释放
        /// </summary>
        public event NewFrameHandler NewFrame;

        /// <summary>
        /// 截图自行结束（只截一帧，或截图出错），在调用 Start 的线程上引发；Stop 结束时不引发
        /// </summary>
        public event EventHandler PlayingFinished;

        /// <summary>
        /// 帧间隔（毫秒）
        /// </summary>
        public int FrameInterval { get; set; } = 100;

        /// <summary>
        /// 开始截图
        /// </summary>
        /// <param name="isSingleFrame">为 true 时只截一帧</param>
        public void Start(bool isSingleFrame)
        {
            if (thread != null)
            {
                return;
            }

            var stop = stopEvent = new ManualResetEvent(false);
            var context = SynchronizationContext.Current;
            thread = new Thread(() => Capture(isSingleFrame, stop, context)) { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// 停止截图
        /// </summary>
        /// <param name="waitForStop">是否等到截图线程结束（最后一帧已送出）</param>
        public void Stop(bool waitForStop)
        {
            if (thread == null)
            {
                return;
            }

            stopEvent.Set();
            if (waitForStop)
            {
                thread.Join();
            }

            // Without waiting, the field is cleared at once, so Start may launch a new thread
            // while the old one finishes its last frame against its own stop event, which is
            // already set.
            thread = null;
        }

        private void Capture(bool isSingleFrame, ManualResetEvent stop, SynchronizationContext context)
        {
            var wait = 0;
            try
            {
                do
                {
                    var started = Environment.TickCount;
                    var region = getRegion();
                    var bitmap = new Bitmap(region.Width, region.Height);
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.CopyFromScreen(region.Location, Point.Empty, region.Size);
                    }

                    var handler = NewFrame;
                    if (handler != null)
                    {
                        // The handler gets the bitmap by reference and may set it to null to keep
                        // it; otherwise it is disposed right after the call.
                        handler(this, ref bitmap);
                    }

                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }

                    // The wait subtracts the capture time from the interval. With FrameInterval
                    // 100, a 30 ms capture waits 70 ms and a 130 ms capture waits 0. WaitOne
                    // returns true once stopped, which ends the loop without waiting out the
                    // interval.
                    wait = Math.Max(0, FrameInterval - (Environment.TickCount - started));
                } while (!isSingleFrame && !stop.WaitOne(wait));
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error(ex.Message);
            }

            var finished = PlayingFinished;
            if (stop.WaitOne(0) || finished == null)
            {
                return;
            }

            if (context != null)
            {
                context.Post(state => finished(this, EventArgs.Empty), null);
            }
            else
            {
                finished(this, EventArgs.Empty);
            }
        }
    }
}
