/*
 * Room record kept as a data contract: each field binds to the wire key given in its DataMember
 * Name. Renaming a C# field leaves the format unchanged, but changing a Name breaks it. Keys
 * missing from incoming data leave the field at its default, 0 or null.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct Entity_RoomInfo
    {
        [DataMember(Name = "audienceToken")]
        public string audienceToken;           // 观众令牌

        [DataMember(Name = "description")]
        public string description;             // 描述

        [DataMember(Name = "endDateTime")]
        public long endDateTime;              // 结束时间

        [DataMember(Name = "lineuses")]
        public int lineuses;                   // 使用人数

        [DataMember(Name = "number")]
        public int number;                     // 人数

        [DataMember(Name = "praises")]
        public int praises;                    // 点赞

        /// <summary>
        /// The room number is a string here, while LiveRoom and the lecturer invitation models hold
        /// room ids as long or int.
        /// </summary>
        [DataMember(Name = "roomid")]
        public string roomid;                  // 房间号

        [DataMember(Name = "shares")]
        public int shares;                     // 分享

        [DataMember(Name = "speakerToken")]
        public string speakerToken;            // 讲师令牌

        [DataMember(Name = "startDateTime")]
        public long startDateTime;            // 开始时间

        [DataMember(Name = "status")]
        public int status;                     // 状态

        [DataMember(Name = "subject")]
        public string subject;                 // 主题

    }
}
