/*
 * Request that adds a tag code and a query string to the fields inherited from QueryBaseCondition.
 */
using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 投顾宝列表请求
    /// </summary>
    [DataContract()]
    public class RequestWealthPlanList : QueryBaseCondition
    {
        public RequestWealthPlanList()
        {
            // The tag code defaults to 0501 unless the caller overwrites it after construction.
            TagCode = "0501";
            // Starts empty rather than null, so an unfiltered request sends an empty query string.
            Query = string.Empty;
        }

        /// <summary>
        /// 标签编码
        /// </summary>
        [DataMember(Name = "tabcode")]
        public string TagCode { get; set; }

        /// <summary>
        /// 查询条件
        /// </summary>
        [DataMember(Name = "query")]
        public string Query { get; set; }

    }
}
