using System.Runtime.Serialization;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 上传图像请求
    /// </summary>
    [DataContract()]
    public class UploadImage
    {
        /// <summary>
        /// 研判编号
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 图像数据流
        /// </summary>
        [DataMember(Name = "images")]
        public string Image { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 是否压缩
        /// </summary>
        [DataMember(Name = "iscompress")]
        public int IsCompressed { get; set; }
    }

    /// <summary>
    /// 上传图像响应
    /// </summary>
    [DataContract()]
    public class ResponseUploadImage
    {
        /// <summary>
        /// 研判编号
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 图像数据流
        /// </summary>
        [DataMember(Name = "images")]
        public string Image { get; set; }

        /// <summary>
        /// 缩略图
        /// </summary>
        [DataMember(Name = "thumbimgs")]
        public string ThumbImage { get; set; }
    }
}
