namespace Privovex.Video
{
    /// <summary>
    /// 捕获方式
    /// </summary>
    public enum CaptureMode
    {
        /// <summary>
        /// 截图直播
        /// </summary>
        ScreenShot,

        /// <summary>
        /// 录制视频
        /// </summary>
        ScreenRecord
    }
}
