// 替身：平台的原生媒体引擎（采集麦克风发往媒体服务器、接收并播放、把 MP3 背景音乐注入直播流）无法取得。
// 这里只是一个保存引擎状态的普通类，不是真正的引擎：它不连接服务器，也不发送或播放声音。
using System.IO;

namespace Privovex.Audio
{
    /// <summary>
    /// 媒体引擎（替身）：媒体连接、讲话、收听、音量和背景音乐的状态
    /// </summary>
    public static class AudioManager
    {
        /// <summary>
        /// Set by callers; nothing in this class changes it.
        /// </summary>
        public static bool HaveInit { get; set; }

        public static bool IsLinkOpened { get; private set; }

        public static bool IsSpeaking { get; private set; }

        public static bool IsListening { get; private set; }

        public static bool IsMusicPlaying { get; private set; }

        /// <summary>
        /// 音量，0～10
        /// </summary>
        public static float Volume { get; private set; }

        public static string BackgroundMusic { get; private set; }

        public static void initMediaServer()
        {
        }

        /// <summary>
        /// 有地址和端口时连接打开
        /// </summary>
        public static bool openMediaLink(string ip, int port, int userId, int roomId)
        {
            // Only ip and port decide the result: an empty ip or a port of 0 or less leaves the
            // link closed.
            IsLinkOpened = !string.IsNullOrEmpty(ip) && port > 0;
            return IsLinkOpened;
        }

        public static void closeMediaLink()
        {
            // Closing also clears speaking and listening.
            IsLinkOpened = IsSpeaking = IsListening = false;
        }

        public static void startSpeaking()
        {
            // Stays false unless openMediaLink succeeded first.
            IsSpeaking = IsLinkOpened;
        }

        public static void stopSpeaking()
        {
            IsSpeaking = false;
        }

        public static void startListen()
        {
            // Same rule as startSpeaking: true only while the link is open.
            IsListening = IsLinkOpened;
        }

        public static void stopListen()
        {
            IsListening = false;
        }

        public static void setVolume(float volume)
        {
            // Stored as given; nothing checks the 0–10 range.
            Volume = volume;
        }

        public static void setBackgroundMusicWithMp3(string path)
        {
            // Only stores the path; the file is checked in startMusicPlay.
            BackgroundMusic = path;
        }

        /// <summary>
        /// 只有设置的 MP3 文件存在时才开始播放
        /// </summary>
        public static bool startMusicPlay()
        {
            // A null or nonexistent path gives false, because File.Exists returns false for both.
            IsMusicPlaying = File.Exists(BackgroundMusic);
            return IsMusicPlaying;
        }

        public static void stopMusicPlay()
        {
            IsMusicPlaying = false;
        }
    }
}
