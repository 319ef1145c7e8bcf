/*
 * Query condition naming one scheme by its number, serialized under the key schemeno.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 投顾宝方案查询
    /// </summary>
    [DataContract()]
    public class RecommendedDealingQuery
    {
        /// <summary>
        /// Being the only constructor, it makes code supply the serial when creating a query.
        /// </summary>
        public RecommendedDealingQuery(string serial)
        {
            SchemeNumber = serial;
        }

        /// <summary>
        /// 方案编号
        /// </summary>
        [DataMember(Name = "schemeno")]
        public string SchemeNumber { get; set; }
    }
}
