/*
 * Data contract for one operation on a room. It records who acted (id and name), when, an active
 * value and the room id, each under its lowercase DataMember key.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct Entity_RoomOptInfo
    {
        [DataMember(Name = "active")]
        public int active;                  // 操作冗余信息

        [DataMember(Name = "createtime")]
        public long createtime;             // 创建时间

        [DataMember(Name = "operatorId")]
        public long operatorId;             // 助理或讲师id

        [DataMember(Name = "operatorname")]
        public string operatorname;          // 投票者昵称或讲师名称

        [DataMember(Name = "roomid")]
        public string roomid;
    }
}
