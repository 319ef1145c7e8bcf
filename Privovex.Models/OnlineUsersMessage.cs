using System.Collections.Generic;

namespace Privovex.Models
{
    /// <summary>
    /// 等待听课的用户
    /// </summary>
    public class OnlineUsers
    {
        /// <summary>
        /// 等待听课人数
        /// </summary>
        public int count;

        /// <summary>
        /// Starts as an empty list, so it is not null unless assigned. count is a separate field
        /// that this class does not keep in step with line_users.Count.
        /// </summary>
        public List<AudienceUserInfo> line_users = new List<AudienceUserInfo>();
    }

    /// <summary>
    /// 在线听课客户端
    /// </summary>
    public class AudienceUserInfo
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long account;

        /// <summary>
        /// 昵称
        /// </summary>
        public string nickname = "";

        /// <summary>
        /// 心跳时间
        /// </summary>
        public int status;

        /// <summary>
        /// 每次心跳时间
        /// </summary>
        public int statusTime;

        /// <summary>
        /// 终端类型
        /// 1.移动 0.电脑
        /// </summary>
        public int identity;

        /// <summary>
        /// 透传字段
        /// </summary>
        public string mark;

        /// <summary>
        /// 透传字段
        /// </summary>
        public string info;

        /// <summary>
        /// 透传字段
        /// </summary>
        public string token = "";

        /// <summary>
        /// 透传字段
        /// </summary>
        public string device = "";

        /// <summary>
        /// 终端序列号
        /// </summary>
        public string deviceNo = "";

        /// <summary>
        /// 用户头像
        /// </summary>
        public string headimg = "";
    }
}
