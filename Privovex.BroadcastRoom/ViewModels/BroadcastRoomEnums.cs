namespace Privovex.BroadcastRoom.ViewModels
{
    /// <summary>
    /// 直播间视图类型
    /// </summary>
    public enum BroadcastRoomViewType
    {
        /// <summary>
        /// None is 0, the default for an unset field. Adding members before it would change which
        /// screen an unset value means.
        /// </summary>
        None,
        /// <summary>
        /// 直播间列表
        /// </summary>
        直播间列表,

        /// <summary>
        /// 直播间详情
        /// </summary>
        直播间详情
    }

    /// <summary>
    /// 直播间设置视图类型
    /// </summary>
    public enum RoomSettingViewType
    {
        /// <summary>
        /// None is 0, the default; the settings view counts from 1.
        /// </summary>
        None,
        /// <summary>
        /// 直播间设置
        /// </summary>
        直播间设置
    }

    /// <summary>
    /// 请求直播间的类型
    /// </summary>
    internal enum RequestRoom
    { 
        /// <summary>
        /// 全部直播
        /// </summary>
        所有 = 401,

        /// <summary>
        /// 我的关注
        /// </summary>
        我关注 = 402,

        /// <summary>
        /// 推荐
        /// </summary>
        推荐 = 403,
    }
}
