/*
 * Code-behind for the bar beside the capture area. It shows the area size, labels the start button
 * by capture mode, and turns its three buttons into events for the host. Start hides Start and
 * Cancel and shows Finish. Finish and Cancel both end through Canceled, which tells completion
 * from cancellation by its flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Privovex.Models.EventArg;

namespace Privovex.Video
{
    /// <summary>
    /// 捕获区域旁的信息栏：区域大小，开始（截图直播/录制）、完成、取消
    /// </summary>
    public partial class SelectCaptureWindow : UserControl
    {
        private CaptureMode captureMode;
        private double captureWindowWidth;
        private double captureWindowHeight;

        public SelectCaptureWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 结束捕获：true 为完成（保留结果），false 为取消
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> Canceled;

        /// <summary>
        /// 放弃已选的区域
        /// </summary>
        public event EventHandler ResetInitStateHandler;

        /// <summary>
        /// 开始捕获：捕获方式，是否只截一帧
        /// </summary>
        public event EventHandler<GenericEventArgs<CaptureMode, bool>> StartCaptureWindowHandler;

        public double CaptureWindowWidth
        {
            get { return captureWindowWidth; }
            // Every set refreshes the size text, even when the value is unchanged.
            set
            {
                captureWindowWidth = value;
                ShowSize();
            }
        }

        public double CaptureWindowHeight
        {
            get { return captureWindowHeight; }
            set
            {
                captureWindowHeight = value;
                ShowSize();
            }
        }

        public void SetCaptureMode(CaptureMode mode)
        {
            captureMode = mode;
            // Every mode other than ScreenRecord gets the live-screenshot label.
            StartButton.Content = mode == CaptureMode.ScreenRecord ? "录制" : "截图直播";
        }

        private void ShowSize()
        {
            // Uses the current culture and rounds to whole units, so 199.6 shows as 200.
            SizeText.Text = string.Format("{0:0} × {1:0}", captureWindowWidth, captureWindowHeight);
        }

        private void StartButton_OnClick(object sender, RoutedEventArgs e)
        {
            // 开始后只能完成：取消不会停止已开始的捕获
            StartButton.Visibility = Visibility.Collapsed;
            CancelButton.Visibility = Visibility.Collapsed;
            FinishButton.Visibility = Visibility.Visible;
            if (StartCaptureWindowHandler != null)
            {
                // Always requests continuous capture; the single-frame flag is never true from
                // here.
                StartCaptureWindowHandler(this, new GenericEventArgs<CaptureMode, bool>(captureMode, false));
            }
        }

        private void FinishButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (Canceled != null)
            {
                Canceled(this, new GenericEventArgs<bool>(true));
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Reset is raised before Canceled(false), so the host's reset handlers run before its
            // cancel handlers.
            if (ResetInitStateHandler != null)
            {
                ResetInitStateHandler(this, EventArgs.Empty);
            }

            if (Canceled != null)
            {
                Canceled(this, new GenericEventArgs<bool>(false));
            }
        }
    }
}
