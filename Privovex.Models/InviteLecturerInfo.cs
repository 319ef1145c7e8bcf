/*
 * Data contract for inviting lecturers to a room; RoomId reads the wire key roomNo, and the list
 * of invitees is a single string.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct InviteLecturerInfo
    {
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
