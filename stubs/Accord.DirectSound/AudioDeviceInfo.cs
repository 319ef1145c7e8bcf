// Stand-in for Accord.DirectSound, which is not served: only the device description type that
// Privovex.Video's device list holds. It enumerates no devices and talks to no DirectSound.
using System;

namespace Accord.DirectSound
{
    /// <summary>
    /// 音频设备信息
    /// </summary>
    public class AudioDeviceInfo
    {
        public AudioDeviceInfo(Guid guid, string description)
        {
            Guid = guid;
            Description = description;
        }

        /// <summary>
        /// 设备标识
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Description { get; private set; }

        public override string ToString()
        {
            return Description;
        }
    }
}
