using System.Collections.Generic;
using System.Runtime.Serialization;
using Privovex.Models.Message;

namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 理财计划留言信息
    /// </summary>
    [DataContract]
    public class WealthPlanComment
    {
        /// <summary>
        /// 留言Id
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 方案Id
        /// </summary>
        [DataMember(Name = "pid")]
        public int PId { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 评论时间
        /// </summary>
        [DataMember(Name = "reviewtime")]
        public long CommentTime { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 用户信息
        /// </summary>
        [DataMember(Name = "usserinfo")]
        public List<UserBaseInfoOfPlan> UserInfo { get; set; }

        /// <summary>
        /// 评论还是回复
        /// </summary>
        [DataMember(Name = "type")]
        public CommentReplyType Type { get; set; }

        /// <summary>
        /// 被回复的userID“replyuserid
        /// </summary>
        [DataMember(Name = "replyuserid")]
        public int UserIdToBeReplied { get; set; }

        /// <summary>
        /// 被回复的userID“replynickname
        /// </summary>
        [DataMember(Name = "replynickname")]
        public string NicknameToBeReplied { get; set; }
    }
}
