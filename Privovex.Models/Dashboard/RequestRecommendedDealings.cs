using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 投顾宝方案列表请求
    /// </summary>
    [DataContract()]
    public class RequestRecommendedDealings : QueryBaseCondition
    {
        /// <summary>
        /// 查询条件
        /// </summary>
        [DataMember(Name = "query")]
        public RecommendedDealingQuery Query { get; set; }
    }
}
