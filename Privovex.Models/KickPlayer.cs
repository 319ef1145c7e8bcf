using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct KickPlayer
    {

        /// <summary>
        /// KickedPlayId is bound to the key bybooterid.
        /// </summary>
        [DataMember(Name = "bybooterid")]
        public int KickedPlayId;

        [DataMember(Name = "lecturerid")]
        public int LecturerId;

    }
}
