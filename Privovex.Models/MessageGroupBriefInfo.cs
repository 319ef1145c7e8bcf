namespace Privovex.Models
{
    /// <summary>
    /// 群聊组简要信息
    /// </summary>
    public class MessageGroupBriefInfo
    {
        /// <summary>
        /// 图标
        /// </summary>
        public string GroupIcon { get; set; }

        /// <summary>
        /// 群聊组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 群聊组Id
        /// </summary>
        public int Id { get; set; }
    }

    /// <summary>
    /// 群聊组详细信息
    /// </summary>
    public class MessageGroupDetail
    {
        /// <summary>
        /// 群组Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 群聊组
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 容量
        /// </summary>
        public int Capacity { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        public int CreaterId { get; set; }

        /// <summary>
        /// 创建者昵称
        /// </summary>
        public string CreatorNickName { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public long CreaterTime { get; set; }

        /// <summary>
        /// 群聊组头像
        /// </summary>
        public string GroupIcon { get; set; }
    }
}
