/*
 * Adds a keyword string, sent as query, to the paging condition.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 查询条件
    /// </summary>
    [DataContract]
    public class QueryCommonCondition : QueryBaseCondition
    {
        public QueryCommonCondition()
        {
            // Runs after the base constructor, so a new instance has PageSize 10, PageIndex 1 and
            // an empty Query rather than null.
            Query = string.Empty;
        }

        /// <summary>
        /// 查询关键词
        /// </summary>
        [DataMember(Name = "query")]
        public string Query { get; set; }
    }
}
