using System.Runtime.Serialization;
namespace Privovex.Models.Market
{
    /// <summary>
    /// 分时详情
    /// </summary>
    [DataContract]
    public class TimeSharingDetail
    {
        /// <summary>
        /// KLine采集时间
        /// </summary>
        [DataMember(Name = "quoteTime")]
        public long Timestamp { get; set; }

        [DataMember(Name = "last")]
        public float LastPrice { get; set; }

        /// <summary>
        /// JSON "volume" fills TotalVolume. Volume below has no DataMember, so JSON never reads or
        /// writes it.
        /// </summary>
        [DataMember(Name = "volume")]
        public long TotalVolume { get; set; }

        public long Volume { get; set; }

        [DataMember(Name = "turnover")]
        public long TotalTurnover { get; set; }

        /// <summary>
        /// Turnover is not a data member either, so it stays 0 unless code sets it.
        /// </summary>
        public long Turnover { get; set; }

        /// <summary>
        /// The running bid and ask totals are data members; BidVolume and AskVolume hold the
        /// per-minute values worked out from them, as Volume does from TotalVolume.
        /// </summary>
        [DataMember(Name = "totalbidvol")]
        public long TotalBidVolume { get; set; }

        public long BidVolume { get; set; }

        [DataMember(Name = "totalaskvol")]
        public long TotalAskVolume { get; set; }

        public long AskVolume { get; set; }
    }

    /// <summary>
    /// 实时分时数据
    /// </summary>
    public class RealtimeTimeSharingData
    {
        /// <summary>
        /// This is a plain class without DataContract, so no JSON names apply.
        /// </summary>
        public string Code { get; set; }
        public string Json { get; set; }
    }
}
