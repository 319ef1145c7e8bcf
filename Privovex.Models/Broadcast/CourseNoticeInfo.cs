using System.Runtime.Serialization;

namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 课程通知
    /// </summary>
    [DataContract]
    public class CourseNoticeInfo
    {
        /// <summary>
        /// 启停类型
        /// </summary>
        [DataMember(Name = "category")]
        public CourseNoticeType Category { get; set; }

        /// <summary>
        /// 消息内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Message { get; set; }

        /// <summary>
        /// 课程详情
        /// </summary>
        [DataMember(Name = "courseinfo")]
        public CourseDetail CourseDetail { get; set; }
    }
}
