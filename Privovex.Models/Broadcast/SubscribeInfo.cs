using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 预约信息
    /// </summary>
    [DataContract]
    public class SubscribeInfo
    {
        /// <summary>
        /// 房间ID
        /// </summary>
        [DataMember(Name = "roomid")]
        public int RoomId { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 预约类型  -讲座提醒  0-预约关注 1-预约 2-取消
        /// </summary>
        [DataMember(Name = "flag")]
        public int Flag { get; set; }
    }
}
