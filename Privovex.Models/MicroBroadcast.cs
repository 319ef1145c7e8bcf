using System.Runtime.Serialization;

namespace Privovex.Models
{
    /// <summary>
    /// 微广播模型
    /// </summary>
    [DataContract]
    public class MicroBroadcast
    {
        #region Microbroadcast relative

        /// <summary>
        /// 微广播语音Id
        /// </summary>
        [DataMember(Name = "Id")]
        public int Id { get; set; }

        /// <summary>
        /// 投资顾问Id
        /// </summary>
        [DataMember(Name = "ReleaseId")]
        public int AnalystId { get; set; }

        /// <summary>
        /// 微广播标题
        /// </summary>
        [DataMember(Name = "Title")]
        public string Title { get; set; }

        /// <summary>
        /// 视频路径
        /// </summary>
        [DataMember(Name = "VideoAdr")]
        public string VideoPath { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        [DataMember(Name = "ImageAdr")]
        public string ImgPath { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        [DataMember(Name = "ReleaseTime")]
        public long AddTime { get; set; }

        #endregion
    }

    /// <summary>
    /// 获取微广播条件
    /// </summary>
    [DataContract]
    public class GetMicroBroadcast
    {
        /// <summary>
        /// 投资顾问Id
        /// </summary>
        [DataMember(Name = "ReleaseId")]
        public int AnalystId;

        /// <summary>
        /// 表示请求哪一页的语音信息
        /// </summary>
        [DataMember(Name = "PageIndex")]
        public int PageIndex = 1;

        /// <summary>
        /// 表示每一页的语音个数
        /// </summary>
        [DataMember(Name = "PageSize")]
        public int PageSize = 10;
    }
}
