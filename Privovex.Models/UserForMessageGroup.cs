using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// This class uses the same JSON names and role codes as UsersInMessageGroup below, plus
    /// "location" mapped to Area. Role is a plain int, so a value outside 1 to 4 is kept as read
    /// and is not rejected here. A change to a shared field's JSON name has to be made in both
    /// classes to keep them matching.
    /// </summary>
    [DataContract]
    public class UserForMessageGroup
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        [DataMember(Name = "userId")]
        public int UserId { get; set; }

        /// <summary>
        /// 显示昵称
        /// </summary>
        [DataMember(Name = "nickName")]
        public string NickName { get; set; }

        /// <summary>
        /// 地域
        /// </summary>
        [DataMember(Name = "location")]
        public string Area { get; set; }

        /// <summary>
        /// 角色
        ///1：管理员
        ///2：普通成员
        ///3：创建者
        ///4：添加好友公共圈群聊
        /// </summary>
        [DataMember(Name = "role")]
        public int Role { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        [DataMember(Name = "headImg")]
        public string HeadImage { get; set; }
    }

    /// <summary>
    /// 群聊组成员
    /// </summary>
    [DataContract]
    public class UsersInMessageGroup
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        [DataMember(Name = "userId")]
        public int UserId { get; set; }

        /// <summary>
        /// 显示昵称
        /// </summary>
        [DataMember(Name = "nickName")]
        public string NickName { get; set; }

        /// <summary>
        /// 角色
        ///1：管理员
        ///2：普通成员
        ///3：创建者
        ///4：添加好友公共圈群聊
        /// </summary>
        [DataMember(Name = "role")]
        public int Role { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        [DataMember(Name = "headImg")]
        public string HeadImage { get; set; }
    }
}
