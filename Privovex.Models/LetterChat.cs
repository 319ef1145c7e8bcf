/*
 * Data contract for a direct chat message between two string ids; the keys match the field names
 * exactly, including case.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct LetterChat
    {
        [DataMember(Name = "FromId")]
        public string FromId;

        [DataMember(Name = "ToId")]
        public string ToId;

        [DataMember(Name = "Chat")]
        public EntityMmsChatInfo Chat;
    }
}
