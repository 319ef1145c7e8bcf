using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct KickPlayer
    {

        /// <summary>
        /// KickedPlayerId is bound to the key bybooterid.
        /// </summary>
        [DataMember(Name = "bybooterid")]
        public int KickedPlayerId;

        [DataMember(Name = "lecturerid")]
        public int LecturerId;

    }
}
