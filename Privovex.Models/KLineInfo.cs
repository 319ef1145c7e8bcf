using Privovex.Models.Other;
namespace Privovex.Models
{
    /// <summary>
    /// K线信息
    /// </summary>
    public class KLineInfo : ITimestamp
    {
        public KLineInfo()
        {
        }

        /// <summary>
        /// Copies all eight values, and info must not be null. Timestamp is a property and the rest
        /// are fields. A member added to the class must be copied here by hand.
        /// </summary>
        public KLineInfo(KLineInfo info)
        {
            LastPrice = info.LastPrice;
            LastClosedPrice = info.LastClosedPrice;
            MaxPrice = info.MaxPrice;
            MinPrice = info.MinPrice;
            OpeningPrice = info.OpeningPrice;
            Timestamp = info.Timestamp;
            Turnover = info.Turnover;
            Volume = info.Volume;
        }

        /// <summary>
        /// 最新价
        /// </summary>
        public float LastPrice;

        /// <summary>
        /// 上一收盘价
        /// </summary>
        public float LastClosedPrice;

        /// <summary>
        /// 高
        /// </summary>
        public float MaxPrice;

        /// <summary>
        /// 低
        /// </summary>
        public float MinPrice;

        /// <summary>
        /// 开
        /// </summary>
        public float OpeningPrice;

        /// <summary>
        /// 时间
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public long Turnover;

        /// <summary>
        /// 总手数
        /// </summary>
        public long Volume;
    }
}
