/*
 * Data-contract paging condition with page size and page index, shared as a base by other query
 * conditions.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 公共查询条件
    /// </summary>
    [DataContract]
    public class QueryBaseCondition
    {
        public QueryBaseCondition()
        {
            // An untouched condition serializes as pagesize 10, pageindex 1.
            PageSize = 10;
            PageIndex = 1;
        }

        /// <summary>
        /// 分页大小
        /// </summary>
        [DataMember(Name = "pagesize")]
        public int PageSize { get; set; }

        /// <summary>
        /// 分页索引
        /// </summary>
        [DataMember(Name = "pageindex")]
        public int PageIndex { get; set; }
    }
}
