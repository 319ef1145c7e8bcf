using System.Runtime.Serialization;

namespace Privovex.Models.Finance
{
    /// <summary>
    /// 交易记录
    /// </summary>
    [DataContract()]
    public class TradeRocord
    {
        /// <summary>
        /// 类目
        /// </summary>
        [DataMember(Name = "category")]
        public CashMode Category { get; set; }

        /// <summary>
        /// 类目串
        /// </summary>
        [DataMember(Name = "categoryitmes")]
        public string CategoryItems { get; set; }

        /// <summary>
        /// 方向
        /// </summary>
        [DataMember(Name = "forward")]
        public CashDirection Forward { get; set; }

        /// <summary>
        /// 交易金额
        /// </summary>
        [DataMember(Name = "tradeamount")]
        public double TradeAmount { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        [DataMember(Name = "tradetime")]
        public long TradeTime { get; set; }  /*1441683494177*/
    }
}
