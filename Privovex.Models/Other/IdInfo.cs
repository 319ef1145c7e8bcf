using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// ID信息
    /// </summary>
    [DataContract]
    public class IdInfo
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }
    }

    /// <summary>
    /// 用户ID与ID信息
    /// </summary>
    [DataContract]
    public class UserIdAndIdInfo : IdInfo
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }

    /// <summary>
    /// 房间ID
    /// </summary>
    [DataContract]
    public class RoomIdInfo
    {
        /// <summary>
        /// 房间ID
        /// </summary>
        [DataMember(Name = "roomid")]
        public int RoomId { get; set; }
    }
}
