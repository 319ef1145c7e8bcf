using System.Collections.Generic;
using System.Runtime.Serialization;
using Privovex.Models.Broadcast;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 理财方案详细
    /// </summary>
    [DataContract]
    public class WealthPlanDetails
    {
        /// <summary>
        /// 方案ID
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }
        /// <summary>
        /// 方案编号
        /// </summary>
        [DataMember(Name = "schemeno")]
        public string SchemeNumber { get; set; }

        /// <summary>
        /// 方案标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 默认取方案更新通知那个时间字段
        /// </summary>
        [DataMember(Name = "prestartday")]
        public long PreStartDay { get; set; }

        /// <summary>
        /// 方案节数
        /// </summary>
        [DataMember(Name = "periods")]
        public int Periods { get; set; }

        /// <summary>
        /// 类型 0 免费 1收费
        /// </summary>
        [DataMember(Name = "property")]
        public int Property { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        [DataMember(Name = "price")]
        public float Price { get; set; }

        /// <summary>
        /// 推荐原因
        /// </summary>
        [DataMember(Name = "reasons")]
        public string Reasons { get; set; }

        /// <summary>
        /// 创建者ID
        /// </summary>
        [DataMember(Name = "markerid")]
        public int MakerId { get; set; }

        /// <summary>
        /// 分析师生成者信息
        /// </summary>
        [DataMember(Name = "markerinfo")]
        public List<UserInfoOfPlan> MakerInfo { get; set; }

        /// <summary>
        /// 房间信息
        /// </summary>
        [DataMember(Name = "roomsinfo")]
        public List<RoomDetail> RoomsInfo { get; set; }

        /// <summary>
        /// 方案关注标志：默认false 不关注  true为关注
        /// </summary>
        [DataMember(Name = "followflog")]
        public bool FollowFlag { get; set; }

        /// <summary>
        /// 股票信息
        /// </summary>
        [DataMember(Name = "stocksinfo")]
        public List<StockInfoOfPlan> StocksInfo { get; set; }

        /// <summary>
        /// 理财方案状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }

        /// <summary>
        /// 订阅人数
        /// </summary>
        [DataMember(Name = "singlenum")]
        public int SingleNumber { get; set; }

        /// <summary>
        /// 该理财方案的计数器
        /// </summary>
        [DataMember(Name = "collectsnum")]
        public int CollectsNumber { get; set; }

        /// <summary>
        /// 该理财方案的分享数
        /// </summary>
        [DataMember(Name = "sharesnum")]
        public int SharesNumber { get; set; }

        /// <summary>
        /// 该理财方案下的所有评论数
        /// </summary>
        [DataMember(Name = "reviewnum")]
        public int ReviewNumber { get; set; }
    }
}
