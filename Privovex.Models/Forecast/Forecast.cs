using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 基础资料
    /// </summary>
    [DataContract()]
    public class ForecastBaseInfo
    {
        /// <summary>
        /// 研判编号
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 股票们
        /// </summary>
        [DataMember(Name = "stocks")]
        public string Stocks { get; set; }

        /// <summary>
        /// 摘要
        /// </summary>
        [DataMember(Name = "abstracts")]
        public string Abstract { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }
    }

    /// <summary>
    /// 研判
    /// </summary>
    [DataContract()]
    public class PublishedForecast : ForecastBaseInfo
    {
        /// <summary>
        /// 添加者
        /// </summary>
        [DataMember(Name = "addid")]
        public int UserId { get; set; }

        /// <summary>
        /// 发布数据
        /// </summary>
        [DataMember(Name = "imgdata")]
        public List<UploadedImageData> ImageData { get; set; }
    }

    /// <summary>
    /// 发布的图片数据
    /// </summary>
    [DataContract()]
    public class UploadedImageData
    {
        /// <summary>
        /// 标签
        /// </summary>
        [DataMember(Name = "tag")]
        public string Tag { get; set; }

        /// <summary>
        /// 图片数据流
        /// </summary>
        [DataMember(Name = "data")]
        public string ImageData { get; set; }

        /// <summary>
        /// 是否压缩
        /// </summary>
        [DataMember(Name = "iscompress")]
        public int IsCompressed { get; set; }
    }
}
