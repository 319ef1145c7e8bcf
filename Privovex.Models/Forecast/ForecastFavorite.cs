using System.Runtime.Serialization;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 研判条目收藏
    /// </summary>
    [DataContract()]
    public class ForecastFavorite
    {
        /// <summary>
        /// 编号
        /// </summary>
        [DataMember(Name = "itemid")]
        public int ItemId { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [DataMember(Name = "category")]
        public int Category { get; set; }

        /// <summary>
        /// 收藏
        /// </summary>
        [DataMember(Name = "flag")]
        public int Flag { get; set; }
    }
}
