namespace Privovex.BroadcastRoom.Common
{
    /// <summary>
    /// 直播间状态（RoomMessage.status）
    /// </summary>
    public enum RoomStatus
    {
        Default = 0,
        Speaker = 1,
        ReplayTeach = 2,
        ReplayRest = 3
    }

    /// <summary>
    /// 打开媒体连接的用户类型：收听者以 NONE 代替自己的用户号
    /// </summary>
    public enum UserKind
    {
        NONE = 0
    }

    /// <summary>
    /// 直播方式：K线或截图
    /// </summary>
    public enum BroadcastMode
    {
        KLINE,
        BMP
    }
}
