using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 理财计划留言查询条件
    /// </summary>
    [DataContract]
    public class QueryWealthPlanComment : QueryCommonCondition
    {
        /// <summary>
        /// 计划Id
        /// </summary>
        [DataMember(Name = "pid")]
        public int Id { get; set; }
    }
}
