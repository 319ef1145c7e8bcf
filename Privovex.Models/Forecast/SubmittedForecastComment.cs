using System.Runtime.Serialization;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 提交的研判评论
    /// </summary>
    [DataContract()]
    public class SubmittedForecastComment
    {
        /// <summary>
        /// 研判编号
        /// </summary>
        [DataMember(Name = "pid")]
        public int Id { get; set; }

        /// <summary>
        /// 评论内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "addid")]
        public int UserId { get; set; }
    }
}
