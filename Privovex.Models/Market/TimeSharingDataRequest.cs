using System;
using System.Runtime.Serialization;

namespace Privovex.Models.Market
{
    /// <summary>
    /// 分时数据请求
    /// </summary>
    [DataContract()]
    public class TimeSharingDataRequest
    {
        /// <summary>
        /// 是否接收实时数据
        /// </summary>
        [DataMember(Name="focus")]
        public short ReceiveRealtimeData { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        [DataMember(Name = "kind")]
        public string Code { get; set; }

        /// <summary>
        /// 偏移量
        /// </summary>
        /// <remarks>
        /// 0:前一天 1:前一天的前一天 
        /// </remarks>
        [DataMember(Name = "offset")]
        public int Offset { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        /// <remarks>
        /// 0:降序 1:升序
        /// </remarks>
        [DataMember(Name = "torder")]
        public int Order { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        /// <remarks>
        /// 0:实时分时数据
        ///     1.历史分时数据
        /// </remarks>
        [DataMember(Name = "ttype")]
        public int DataType { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [DataMember(Name = "ttime")]
        public long StartTime { get; set; }
    }

    /// <summary>
    /// This is a struct, so assigning one or reading it from a list gives a copy. Setting a
    /// property through a list indexer is a compile error, and a new item starts with every field
    /// at zero.
    /// </summary>
    public struct DealStreamItem
    {
        public int Index { get; set; }
        public float Price { get; set; }
        public int SellOrBuy { get; set; }
        public long TimeStamp { get; set; }
        public int Turnover { get; set; }
        public int Volume { get; set; }
    }


    /// <summary>
    /// Not a data contract. Json keeps the payload as an unparsed string for a later step.
    /// KLineType uses the same 0 (realtime) and 1 (history) values as the request's DataType, held
    /// in a byte instead of an int.
    /// </summary>
    public class TimeSharingDataResponse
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
        /// 分时线类型
        /// </summary>
        /// <remarks>
        /// 0:实时分时
        /// 1:历史分时
        /// </remarks>
        public byte KLineType { get; set; }

        /// <summary>
        /// 交易日时
        /// </summary>
        public int Days { get; set; }

        /// <summary>
        /// JSON数据
        /// </summary>
        public string Json { get; set; }
    }



    /// <summary>
    /// 分时线数据
    /// </summary>
    [DataContract()]
    public class TimeSharingBaseInfo:Other.ITimestamp
    {
        /// <summary>
        /// 交易日期
        /// </summary>
        [DataMember(Name = "tradeDate")]
        public long Timestamp { get; set; }

        /// <summary>
        /// 昨收
        /// </summary>
        [DataMember(Name="lastClose")]
        public float LastClosedPrice { get; set; }

        /// <summary>
        /// 最高
        /// </summary>
        [DataMember(Name="high")]
        public float  HighPrice{get;set;}

        /// <summary>
        /// 最低
        /// </summary>
        [DataMember(Name="low")]
        public float LowPrice { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        [DataMember(Name = "detail")]
        public string Detail { get; set; }

        /// <summary>
        /// 分时线明细
        /// </summary>
        public global::System.Collections.Generic.List<TimeSharingDetail> DetailList { get; set; }
    }
}
