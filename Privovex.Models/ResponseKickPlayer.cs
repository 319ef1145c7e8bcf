/*
 * Data contract for the answer to a kick. KickResult reads kickstatus, and the kicked player and
 * the lecturer ids use the same keys as KickPlayer, bybooterid and lecturerid.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct ResponseKickPlayer
    {
        [DataMember(Name = "category")]
        public int Category;

        [DataMember(Name = "kickstatus")]
        public int KickResult;

        [DataMember(Name = "bybooterid")]
        public int KickedPlayerId;

        [DataMember(Name = "lecturerid")]
        public int LecturerId;

    }
}
