using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 计划基本信息
    /// </summary>
    [DataContract]
    public class WealthPlanBaseInfo
    {/// <summary>
     /// 方案Id
     /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 方案Title
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 预期收益
        /// </summary>
        [DataMember(Name = "preprofit")]
        public float ExpectProfit { get; set; }

        /// <summary>
        /// 默认取方案更新通知那个时间字段
        /// </summary>
        [DataMember(Name = "prestartday")]
        public long StartDay { get; set; }

        /// <summary>
        /// 节数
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
        /// 关注股票集合 sh600000，sh600004，sh000001；
        /// </summary>
        [DataMember(Name = "stocks")]
        public string Stocks { get; set; }

        /// <summary>
        /// 推荐原因
        /// </summary>
        [DataMember(Name = "reasons")]
        public string Reasons { get; set; }

        /// <summary>
        /// 创建者Id
        /// </summary>
        [DataMember(Name = "markerid")]
        public int MakerId { get; set; }
    }
}
