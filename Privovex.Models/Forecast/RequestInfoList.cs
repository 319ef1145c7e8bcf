/*
 * List request for forecast items that extends the inherited query fields with a tag code and a
 * query string.
 */
using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 请求研判列表
    /// </summary>
    [DataContract()]
    public class RequestInfoList : QueryBaseCondition
    {
        public RequestInfoList()
        {
            // Only the query gets a default. TagCode stays null until set, unlike
            // RequestWealthPlanList, which presets it.
            Query = string.Empty;  
        }

        /// <summary>
        /// 标签编码
        /// </summary>
        [DataMember(Name = "tabcode")]
        public string TagCode { get; set; }

        /// <summary>
        /// 查询字符串
        /// </summary>
        [DataMember(Name = "query")]
        public string Query { get; set; }

    }
}
