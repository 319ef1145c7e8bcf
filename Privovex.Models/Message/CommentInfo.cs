using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Message
{
    /// <summary>
    /// 评论信息
    /// 该类主要用于显示评论信息
    /// 个股详情下的交流消息也可以被认为是评论消息，所以现在显示的类也可用于显示个股交流的信息
    /// </summary>
    [DataContract]
    public class CommentInfo : ITimestamp
    {
        /// <summary>
        /// 来源
        /// </summary>
        [DataMember(Name = "category")]
        public CommentSource Category { get; set; }

        /// <summary>
        /// 信息Id
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 父Id
        /// </summary>
        [DataMember(Name = "pid")]
        public int PId { get; set; }

        /// <summary>
        /// 评论内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 评论者Id
        /// </summary>
        [DataMember(Name = "userid")]
        public int Userid { get; set; }

        /// <summary>
        /// 评论者昵称
        /// </summary>
        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }

        /// <summary>
        /// 评论者头像
        /// </summary>
        [DataMember(Name = "headimg")]
        public string HeadImage { get; set; }

        /// <summary>
        /// 评论类型
        /// 该类型用以区别该评论是主题相关评论（对主题评论或者是对被回复评论信息的回复）
        /// 还是特殊评论（攒、取消攒、打赏）
        /// </summary>
        [DataMember(Name = "type")]
        public CommentReplyType Type { get; set; }

        /// <summary>
        /// 被回复者Id
        /// </summary>
        [DataMember(Name = "replyuserid")]
        public int UserIdToBeReplied { get; set; }

        /// <summary>
        /// 被回复者昵称
        /// </summary>
        [DataMember(Name = "replynickname")]
        public string NicknameToBeReplied { get; set; }

        /// <summary>
        /// 引用的评论
        /// 第一项必定是RelatedTopicInfo类型，且该项总是主题信息
        /// 第二项是被评论的评论信息，若该评论信息是别人对主题的回复，则没有这项
        /// </summary>
        [DataMember(Name = "relateds")]
        public List<RelatedTopicInfo> RelateInfos { get; set; }

        /// <summary>
        /// 主题信息
        /// 第一项必定是RelatedTopicInfo类型，且该项总是主题信息
        /// </summary>
        public RelatedTopicInfo MainTopic { get; set; }

        /// <summary>
        /// 回复评论信息
        /// 第二项是被评论的评论信息，若该评论信息是别人对主题的回复，则没有这项
        /// </summary>
        public RelatedTopicInfo QuoteComment { get; set; }

        /// <summary>
        /// 评论时间
        /// </summary>
        [DataMember(Name = "datetime")]
        public long Timestamp { get; set; }
    }

    /// <summary>
    /// 引用的主题信息
    /// </summary>
    [DataContract]
    public class RelatedTopicInfo
    {
        /// <summary>
        /// 是否为主题消息
        /// </summary>
        [DataMember(Name = "istopic")]
        public int IsTopic { get; set; }

        /// <summary>
        /// 相关Id
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 被引用消息父Id
        /// </summary>
        [DataMember(Name = "pid")]
        public int PId { get; set; }

        /// <summary>
        /// 头像地址
        /// </summary>
        [DataMember(Name = "ico")]
        public string HeadImage { get; set; }

        /// <summary>
        /// 评论内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 评论者Id
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        /// <summary>
        /// 评论者昵称
        /// </summary>
        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }
    }

    /// <summary>
    /// 一条评论的回复列表
    /// 包括回复的评论信息 打赏 攒 取消攒 
    /// </summary>
    [DataContract]
    public class CommentReply
    {
        /// <summary>
        /// 评论内容来源
        /// </summary>
        [DataMember(Name = "category")]
        public CommentSource CommentSource { get; set; }

        /// <summary>
        /// 回复内容
        /// </summary>
        [DataMember(Name = "replytype")]
        public ReplyType ReplyType { get; set; }

        /// <summary>
        /// 话题Id
        /// </summary>
        [DataMember(Name = "rid")]
        public int IdToBeReplied { get; set; }

        /// <summary>
        /// 父Id
        /// </summary>
        [DataMember(Name = "pid")]
        public int PIdToBeReplied { get; set; }

        /// <summary>
        /// Sent under "content", the same JSON name that CommentInfo and RelatedTopicInfo use for
        /// comment text. Here it sits beside ReplyType, rid and pid rather than a timestamp or
        /// nickname. So a reply carries only the ids of what it answers and the replier's Id, not
        /// display details.
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 评论者Id
        /// </summary>
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
    }

    /// <summary>
    /// 另一次交流涉及的内容
    /// </summary>
    [DataContract]
    public class MessageContent
    {
        /// <summary>
        /// 相关主题标签
        /// </summary>
        [DataMember(Name = "tag")]
        public string Tag { get; set; }

        /// <summary>
        /// 相关主题消息来源（评论的话题来自某个股票的交流，）
        /// </summary>
        [DataMember(Name = "category")]
        public CommentSource Category { get; set; }

        /// <summary>
        /// 话题
        /// </summary>
        [DataMember(Name = "topic")]
        public string Topic { get; set; }

        /// <summary>
        /// 相关主题内容描述
        /// </summary>
        [DataMember(Name = "topicdes")]
        public string TopicDescription { get; set; }

        /// <summary>
        /// 相关主题小图标地址（比如关于股票的交流可以填充股票的地址）
        /// </summary>
        [DataMember(Name = "topicico")]
        public string HeadImage { get; set; }

        /// <summary>
        /// 话题相关参数
        /// </summary>
        [DataMember(Name = "topicparms")]
        public string Parameters { get; set; }
    }
}
