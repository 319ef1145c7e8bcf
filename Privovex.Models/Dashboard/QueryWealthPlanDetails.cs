using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 查询理财方案请求
    /// </summary>
    [DataContract]
    public class QueryWealthPlanDetails : UserIdInfo
    {
        /// <summary>
        /// 方案ID
        /// </summary>
        [DataMember(Name = "schemeno")]
        public string SchemeNumber { get; set; }
    }
}
