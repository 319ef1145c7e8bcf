/*
 * Carries the same operator fields as Entity_RoomOptInfo, without roomid, but its keys are
 * PascalCase, such as OperatorId and Createtime.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct OpterLive
    {
        [DataMember(Name = "Active")]
        public int Active;

        [DataMember(Name = "Createtime")]
        public long Createtime;

        [DataMember(Name = "OperatorId")]
        public long OperatorId;

        [DataMember(Name = "OperatorName")]
        public string OperatorName;
    }
}
