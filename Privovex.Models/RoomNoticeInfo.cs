using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct RoomNoticeInfo
    {
        /// <summary>
        /// Property names don't follow the keys: AnalystId reads noticeId and LiveId reads roomId.
        /// </summary>
        [DataMember(Name = "noticeId")]
        public int AnalystId;

        [DataMember(Name = "content")]
        public string Content;

        [DataMember(Name = "id")]
        public int Id;

        [DataMember(Name = "roomId")]
        public int LiveId;
    }
}
