using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 股票信息
    /// </summary>
    [DataContract]
    public class StockInfoOfPlan
    {
        /// <summary>
        /// 股票报价时间
        /// </summary>
        [DataMember(Name = "quoteTime")]
        public long Time { get; set; }

        /// <summary>
        /// 股票编码
        /// </summary>
        [DataMember(Name = "code")]
        public string Code { get; set; }

        /// <summary>
        /// 最新价格
        /// </summary>
        [DataMember(Name = "last")]
        public float LastPrice { get; set; }

        /// <summary>
        /// 昨收价格
        /// </summary>
        [DataMember(Name = "lastClose")]
        public float LastClosePrice { get; set; }

    }
}
