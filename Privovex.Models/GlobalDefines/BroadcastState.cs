/*
 * Broadcast states, each with several alias names. Because aliases share a value, ToString() may
 * return any of the names for that value, so compare states by value rather than by name.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 直播状态；直播间、回放与图表对同一状态使用的不同名称取同一值（本机回放时即是房间的回放状态 PLAY）
    /// </summary>
    public enum BroadcastState
    {
        None = 0,
        NONE = None,
        停止 = None,
        Speaker = 1,
        SPEAKER = Speaker,
        Listener = 2,
        LISTEN = Listener,
        ListenerWithNewPackage = 3,
        PLAY = ListenerWithNewPackage,
        Observer = 4,
        PAUSE = Observer,
        PREPARE_PLAY = 5,
        正在启动回放 = PREPARE_PLAY,
        /// <summary>
        /// PlaybackPlaying and 正在回放 both equal 3, the same value as PLAY and
        /// ListenerWithNewPackage.
        /// </summary>
        PlaybackPlaying = ListenerWithNewPackage,
        正在回放 = PlaybackPlaying
    }
}
