using System.Runtime.Serialization;

namespace Privovex.Models.Forecast
{
    /// <summary>
    /// 研判评论
    /// </summary>
    [DataContract()]
    public class ForecastComment
    {

        /// <summary>
        /// 编号
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 研判编号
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
        [DataMember(Name = "commentTime")]
        public long CommentTime { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 用户昵称
        /// </summary>
        [DataMember(Name = "usernick")]
        public string UserNickname { get; set; }

        /// <summary>
        /// 用户头像
        /// </summary>
        [DataMember(Name = "userheadimgv")]
        public string UserHeadimage { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [DataMember(Name = "type")]
        public Models.Message.CommentReplyType Type { get; set; }

        /// <summary>
        /// 回复用户编号
        /// </summary>
        [DataMember(Name = "replyuserid")]
        public int UserIdToBeReplied { get; set; }

        /// <summary>
        /// 回复用户昵称
        /// </summary>
        [DataMember(Name = "replynickname")]
        public string NicknameToBeReplied { get; set; }
    }
}
