using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 公查询共条件
    /// </summary>
    [DataContract]
    public class RequestRoomInfo : QueryBaseCondition
    {
        /// <summary>
        /// 房间ID
        /// </summary>
        [DataMember(Name = "roomid")]
        public int RoomId { get; set; }
    }
}
