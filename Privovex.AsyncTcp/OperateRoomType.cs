/*
 * Values sent inside live-session requests: RequestDataLive turns OperateRoomType into a
 * SendCommand, and sends OperateBroadcastType and RoomShareType values as the Code.
 */
namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 直播间的进出
    /// </summary>
    public enum OperateRoomType
    {
        Join,
        /// <summary>
        /// Another name for Join, with the same value 0.
        /// </summary>
        请求进入直播间 = Join,
        Leave
    }

    /// <summary>
    /// 直播操作，服务器以 ResponseOperateLive.active 转告房间内的用户
    /// </summary>
    public enum OperateBroadcastType
    {
        DataInit = 1,
        Speaker = 2,
        Play = 3,
        Pause = 4,
        Stop = 5,
        AutoSwitch = 6,
        UserOutBrocast = 7,
        直播间回放 = 8,
        直播间停止回放 = 9
    }

    /// <summary>
    /// 点赞或分享
    /// </summary>
    public enum RoomShareType
    {
        赞 = 1,
        /// <summary>
        /// Another name for the same value 1.
        /// </summary>
        ROOM_PRAISE = 赞
    }
}
