/*
 * Data contract that holds only a byte Status under the key Status.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct LetterDownwardChat
    {
        [DataMember(Name = "Status")]
        public byte Status;
    }
}
