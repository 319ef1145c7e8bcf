using System.Runtime.Serialization;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 研判
    /// </summary>
    [DataContract()]
    public class ForecastItem : ForecastBaseInfo
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        [DataMember(Name = "issuetime")]
        public long PublishTime { get; set; }

        /// <summary>
        /// 添加者编号
        /// </summary>
        [DataMember(Name = "addid")]
        public int AddId { get; set; }

        /// <summary>
        /// 添加者昵称
        /// </summary>
        [DataMember(Name = "addnick")]
        public string AddNickname { get; set; }

        /// <summary>
        /// 添加者头像
        /// </summary>
        [DataMember(Name = "addheadimg")]
        public string AddHeadImage { get; set; }

        /// <summary>
        /// 图片串
        /// </summary>
        [DataMember(Name = "images")]
        public string Images { get; set; }

        /// <summary>
        /// 缩略图串
        /// </summary>
        [DataMember(Name = "thumbimgs")]
        public string ThumbImages { get; set; }

        /// <summary>
        /// 第一个缩略图
        /// </summary>
        public string FirstThumbImage { get; set; }

        /// <summary>
        /// 赞数
        /// </summary>
        [DataMember(Name = "praises")]
        public int Praises { get; set; }

        /// <summary>
        /// 转发数
        /// </summary>
        [DataMember(Name = "shares")]
        public int Shares { get; set; }

        /// <summary>
        /// 评论数
        /// </summary>
        [DataMember(Name = "reviews")]
        public int Reviews { get; set; }

        /// <summary>
        /// 收藏状态
        /// </summary>
        [DataMember(Name = "collect")]
        public int Favorites { get; set; }  /*0,1*/
    }
}
