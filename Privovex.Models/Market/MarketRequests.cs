using System.Runtime.Serialization;

namespace Privovex.Models.Market
{
    /// <summary>
    /// 指数行情订阅：IsReceived 为 1 时接收推送
    /// </summary>
    public struct IndexRequest
    {
        public byte IsReceived;
    }

    /// <summary>
    /// 成交明细请求
    /// </summary>
    [DataContract]
    public class RequestDealStream
    {
        /// <summary>
        /// 代码
        /// </summary>
        [DataMember(Name = "kcode")]
        public string Code { get; set; }

        /// <summary>
        /// 条数
        /// </summary>
        [DataMember(Name = "knum")]
        public int Count { get; set; }
    }
}
