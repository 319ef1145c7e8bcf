/*
 * Data contract like LetterChat with an added int Category; here the chat payload is keyed
 * Messages rather than Chat.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct LetterDownward
    {
        [DataMember(Name = "Category")]
        public int Category;

        [DataMember(Name = "FromId")]
        public string FromId;

        [DataMember(Name = "Messages")]
        public EntityMmsChatInfo Messages;

        [DataMember(Name = "ToId")]
        public string ToId;
    }
}
