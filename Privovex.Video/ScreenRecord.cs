/*
 * Records a region by having a ScreenCapture save each frame as a numbered JPEG in a temporary
 * folder. On stop, it converts that sequence to a video and deletes the folder. StartRecording
 * must run before StopRecording, because it creates the folder and sets the output paths.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace Privovex.Video
{
    /// <summary>
    /// 录制屏幕区域：ScreenCapture 的每一帧存为 JPEG，停止时由 VideoConvertHelp（ffmpeg）合成 MP4，第一帧作缩略图
    /// </summary>
    public class ScreenRecord
    {
        // 25 帧/秒，ffmpeg 读图片序列的默认帧率
        private const int RecordFrameInterval = 40;
        private string framesDirectory;
        private int frameCount;

        public ScreenRecord(Rectangle region)
        {
            // H.264 的 4:2:0 采样要求宽高为偶数
            region.Width -= region.Width % 2;
            // An odd size loses one pixel, so a 641 × 361 region is recorded as 640 × 360.
            region.Height -= region.Height % 2;
            ScreenCapture = new ScreenCapture(region) { FrameInterval = RecordFrameInterval };
            ScreenCapture.NewFrame += OnNewFrame;
        }

        public ScreenCapture ScreenCapture { get; private set; }

        /// <summary>
        /// 视频文件路径
        /// </summary>
        public string OutputPath { get; private set; }

        /// <summary>
        /// 缩略图路径
        /// </summary>
        public string OutputThumbPath { get; private set; }

        public void StartRecording()
        {
            var name = Path.Combine(Path.GetTempPath(), "PrivovexVideo", DateTime.Now.ToString("yyyyMMddHHmmss"));
            framesDirectory = name + "_frames";
            Directory.CreateDirectory(framesDirectory);
            OutputPath = name + ".mp4";
            OutputThumbPath = name + ".jpg";
            frameCount = 0;
            ScreenCapture.Start(false);
        }

        /// <summary>
        /// 停止录制并合成视频，返回时视频文件已写完
        /// </summary>
        public void StopRecording()
        {
            // Waiting for the capture thread ensures no frame is still being written when the
            // converter reads the folder.
            ScreenCapture.Stop(true);

            var finished = new ManualResetEvent(false);
            var convert = new VideoConvertHelp(Path.Combine(framesDirectory, "%06d.jpg"), OutputPath);
            convert.FinishEvent += () => finished.Set();
            convert.Start();
            finished.WaitOne();

            Directory.Delete(framesDirectory, true);
        }

        private void OnNewFrame(object sender, ref Bitmap bitmap)
        {
            if (frameCount == 0)
            {
                bitmap.Save(OutputThumbPath, ImageFormat.Jpeg);
            }

            // Runs on the capture thread. The names 000000.jpg, 000001.jpg and so on match the
            // %06d pattern given to the converter. The first frame is also saved as the thumbnail,
            // and the bitmap is left for ScreenCapture to dispose.
            bitmap.Save(Path.Combine(framesDirectory, (frameCount++).ToString("D6") + ".jpg"), ImageFormat.Jpeg);
        }
    }
}
