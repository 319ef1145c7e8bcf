using System.Runtime.Serialization;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 提交留言信息
    /// </summary>
    [DataContract]
    public class SubmittedWealthPlanComment
    {
        /// <summary>
        /// 方案Id
        /// </summary>
        [DataMember(Name = "pid")]
        public int Id { get; set; }

        /// <summary>
        /// 留言内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }
}
