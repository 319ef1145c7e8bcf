/*
 * Sets the system wave-out volume through winmm.
 */
using System;
using System.Runtime.InteropServices;

namespace Privovex.Audio
{
    /// <summary>
    /// 系统的波形输出音量
    /// </summary>
    public static class MICHelper
    {
        [DllImport("winmm.dll")]
        private static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        /// <summary>
        /// 音量 0～65535，左右声道相同
        /// </summary>
        public static void SetVolume(int volume)
        {
            // The same value goes into the low word for the left channel and the high word for the
            // right: 0x8000 becomes 0x80008000.
            waveOutSetVolume(IntPtr.Zero, (uint)volume | ((uint)volume << 16));
        }
    }
}
