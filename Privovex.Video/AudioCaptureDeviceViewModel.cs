using Accord.DirectSound;

namespace Privovex.Video
{
    /// <summary>
    /// 音频采集设备ViewModel
    /// </summary>
    public class AudioCaptureDeviceViewModel
    {
        /// <summary>
        /// 设备信息
        /// </summary>
        public AudioDeviceInfo DeviceInfo { get; set; }
    }
}
