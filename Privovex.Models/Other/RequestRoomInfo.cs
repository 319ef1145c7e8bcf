using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 公共查询条件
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
