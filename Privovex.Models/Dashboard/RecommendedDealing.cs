/*
 * Data contract for one recommended-dealing scheme record. The serializer binds each lower-case
 * key to a property: serial, stock code, reasons, call time as a long, status, scheme number,
 * scopes and caller. The caller appears twice, once as an integer id and once as a list of caller
 * info objects.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 投顾宝方案详情
    /// </summary>
    [DataContract()]
    public class RecommendedDealing
    {
        /// <summary>
        /// 方案流水号
        /// </summary>
        [DataMember(Name = "callno")]
        public string RecommendedDealingSerial { get; set; }

        /// <summary>
        /// 股票代码
        /// </summary>
        [DataMember(Name = "stockcode")]
        public string StockCode { get; set; }

        /// <summary>
        /// 发布理由
        /// </summary>
        [DataMember(Name = "seasons")]
        public string Reasons { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        [DataMember(Name = "calltime")]
        public long CallTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }

        /// <summary>
        /// 方案编号
        /// </summary>
        [DataMember(Name = "schemeno")]
        public string SchemeNumber { get; set; }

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

        /// <summary>
        /// Binds only from a key spelled exactly callerifno. The caller details arrive as a list
        /// even though a single caller id is carried above.
        /// </summary>
        [DataMember(Name = "callerifno")]
        public List<UserInfoOfPlan> CallerInfo { get; set; }
    }
}
