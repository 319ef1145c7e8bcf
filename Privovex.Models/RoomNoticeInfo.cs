using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct RoomNoticeInfo
    {
        /// <summary>
        /// Property names don't follow the keys: LiveId reads roomId.
        /// </summary>
        [DataMember(Name = "noticeId")]
        public int NoticeId;

        [DataMember(Name = "content")]
        public string Content;

        [DataMember(Name = "id")]
        public int Id;

        [DataMember(Name = "roomId")]
        public int LiveId;
    }
}
