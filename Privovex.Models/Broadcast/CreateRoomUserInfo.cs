using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 创建房间用户信息
    /// </summary>
    [DataContract]
    public class CreateRoomUserInfo
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [DataMember(Name = "userSex")]
        public int Sex { get; set; }

        /// <summary>
        /// 简介
        /// </summary>
        [DataMember(Name = "introduction")]
        public string Introduction { get; set; }
    }
}
