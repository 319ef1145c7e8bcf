/*
 * Has the same keys as InviteLecturerInfo plus an acceptflag int. RoomId again binds to roomNo, so
 * serialized output uses roomNo, not RoomId.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct InvitedLecturerManageInfo
    {
        [DataMember(Name = "acceptflag")]
        public int AcceptFlag;

        [DataMember(Name = "identity")]
        public int Identity;

        [DataMember(Name = "invitedList")]
        public string InvitedList;

        [DataMember(Name = "inviterid")]
        public int InviterId;

        [DataMember(Name = "roomNo")]
        public int RoomId;
    }
}
