/*
 * Uses the same four keys as Entity_RoomPraiseAndShares, but with PascalCase field names and
 * operatorId held as int rather than long.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct RaisePraise
    {
        [DataMember(Name = "count")]
        public int Count;       // 点赞次数

        [DataMember(Name = "operatorId")]
        public int OperatorId;  // 点赞人，1：管理员；2：媒体号；3：游客；

        [DataMember(Name = "opttime")]
        public long OptTime;    // 时间

        [DataMember(Name = "opttype")]
        public int OptType;     // 点赞类型1：直播点赞（LiveVoting），2：直播分享（LiveSharing）
    }
}
