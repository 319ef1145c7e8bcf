namespace Privovex.Models
{
    /// <summary>
    /// 消息类型枚举
    /// </summary>
    public enum MessageCategory
    {
        /// <summary>
        /// Values are explicit, so adding or reordering members leaves existing numbers unchanged.
        /// None is zero and therefore the default.
        /// </summary>
        None = 0,

        /// <summary>
        /// 系统消息
        /// </summary>
        SystemMessage = 1,

        /// <summary>
        /// 系统通知
        /// </summary>
        SystemNotice = 2,

        /// <summary>
        /// 直播间订阅
        /// </summary>
        Subscription = 3,

        /// <summary>
        /// 个人消息冲调
        /// </summary>
        Personal = 4,

        /// <summary>
        /// 群组消息
        /// </summary>
        Group = 5,

        /// <summary>
        /// 点赞
        /// </summary>
        Praise = 6,

        /// <summary>
        /// 评论回复
        /// </summary>
        Comment = 7,

        /// <summary>
        /// 小秘书
        /// </summary>
        Secretary = 8
    }
}
