using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 研判评论查询条件
    /// </summary>
    [DataContract()]
    public class RequestForecastComments : QueryBaseCondition
    {
        /// <summary>
        /// 研判编号
        /// </summary>
        [DataMember(Name = "pid")]
        public int ForecastId { get; set; }
    }
}
