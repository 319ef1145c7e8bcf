using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// 房间类型模型  v=46
    /// </summary>
    [DataContract]
    public class RoomTypeInfo
    {
        /// <summary>
        /// 直播间的RoomId
        /// </summary>
        [DataMember(Name = "liveId")]
        public int RoomId;
        /// <summary>
        /// 直播室类型:self_stock、finance_evchan、market_news
        /// </summary>
        [DataMember(Name = "liveType")]
        public string RoomType;
    }
}
