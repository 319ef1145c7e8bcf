using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 统计信息
    /// </summary>
    [DataContract]
    public class RoomStatisticalData
    {
        /// <summary>
        /// 房间Id
        /// </summary>
        [DataMember(Name = "roomid")]
        public int RoomId { get; set; }

        /// <summary>
        /// 播放数量
        /// </summary>
        [DataMember(Name = "playednum")]
        public int Plays { get; set; }

        /// <summary>
        /// 预约数量
        /// </summary>
        [DataMember(Name = "subscribenum")]
        public int Subscriptions { get; set; }

        /// <summary>
        /// 预测量
        /// </summary>
        [DataMember(Name = "proposalnum")]
        public int Forecasts { get; set; }

        /// <summary>
        /// 观测量
        /// </summary>
        [DataMember(Name = "linednum")]
        public int TotalLineUsers { get; set; }

        /// <summary>
        /// 分享量
        /// </summary>
        [DataMember(Name = "sharesnum")]
        public int Shares { get; set; }

        /// <summary>
        /// 点赞量
        /// </summary>
        [DataMember(Name = "praisenum")]
        public int Praises { get; set; }

        /// <summary>
        /// 在线用户数量
        /// </summary>
        [DataMember(Name = "lineusersnum")]
        public int LineUsers { get; set; }
    }
}
