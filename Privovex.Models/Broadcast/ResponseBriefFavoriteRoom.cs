/*
 * Data-contract record of one room reservation by a user, holding room id, user id, a flag and a
 * long time value under lowercase wire names.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// All four properties are DataMember-marked, so data-contract serialization reads and writes
    /// each of them.
    /// </summary>
    [DataContract]
    public class ResponseBriefFavoriteRoom
    {
        /// <summary>
        /// 房间Id
        /// </summary>
        [DataMember(Name = "roomid")]
        public int RoomId { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 预约类型
        /// </summary>
        [DataMember(Name = "flag")]
        public int Flag { get; set; }

        /// <summary>
        /// 预约时间
        /// </summary>
        [DataMember(Name = "subtime")]
        public long Subtime { get; set; }
    }
}
