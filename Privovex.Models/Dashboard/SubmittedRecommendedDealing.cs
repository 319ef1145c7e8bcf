using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 提交的投顾宝-方案
    /// </summary>
    [DataContract()]
    public class SubmittedRecommendedDealing
    {
        /// <summary>
        /// 房间编号
        /// </summary>
        [DataMember(Name = "roomid")]
        public int RoomId { get; set; }

        /// <summary>
        /// 方案编号
        /// </summary>
        [DataMember(Name = "schemeno")]
        public string SchemeNumber { get; set; }

        /// <summary>
        /// 股票代码串
        /// </summary>
        [DataMember(Name = "stockcode")]
        public string Stocks { get; set; }

        /// <summary>
        /// 理由串
        /// </summary>
        [DataMember(Name = "seasons")]
        public string Reasons { get; set; }

        /// <summary>
        /// 发布范围
        /// </summary>
        [DataMember(Name = "scopes")]
        public int Scopes { get; set; }

        /// <summary>
        /// 发布者
        /// </summary>
        [DataMember(Name = "callerid")]
        public int CallerId { get; set; }
    }
}
