using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 收藏相关响应
    /// </summary>
    [DataContract()]
    public class ResponseFavoriteBriefForecast
    {
        /// <summary>
        /// 条目编号
        /// </summary>
        [DataMember(Name = "itemid")]
        public int Itemid { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int Userid { get; set; }

        /// <summary>
        /// 收藏类型
        /// </summary>
        [DataMember(Name = "category")]
        public int Category { get; set; }

        /// <summary>
        /// 收藏标志
        /// </summary>
        [DataMember(Name = "flag")]
        public int Flag { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        [DataMember(Name = "opertime")]
        public long Opertime { get; set; }
    }
}
