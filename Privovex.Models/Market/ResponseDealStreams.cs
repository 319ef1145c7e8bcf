using System.Collections.Generic;

namespace Privovex.Models.Market
{
    /// <summary>
    /// 成交明细的返回数据
    /// </summary>
    public class ResponseDealStreams
    {
        /// <summary>
        /// 市场类型
        /// </summary>
        public byte MarketType { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 成交明细
        /// </summary>
        public List<DealStreamItem> Items { get; set; }
    }
}
