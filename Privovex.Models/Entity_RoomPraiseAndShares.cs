/*
 * Data contract for a praise or share event: opttype selects which, and count, operator and time
 * describe it. RaisePraise binds the same four keys but types operatorId as int.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct Entity_RoomPraiseAndShares
    {
        [DataMember(Name = "count")]
        public int count;                   // 点赞次数

        [DataMember(Name = "operatorId")]
        public long operatorId;             // 点赞人，1：管理员；2：媒体号；3：游客；

        [DataMember(Name = "opttime")]
        public long opttime;                // 时间

        [DataMember(Name = "opttype")]
        public int opttype;                 // 点赞类型1：直播点赞（LiveVoting），2：直播分享（LiveSharing）
    }
}
