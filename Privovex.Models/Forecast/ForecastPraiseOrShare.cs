using System.Runtime.Serialization;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 研判赞或转发
    /// </summary>
    [DataContract()]
    public class ForecastPraiseOrShare
    {
        /// <summary>
        /// 编号
        /// </summary>
        [DataMember(Name = "pid")]
        public int Id { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [DataMember(Name = "category")]
        public int Category { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "addid")]
        public int UserId { get; set; }
    }
}
