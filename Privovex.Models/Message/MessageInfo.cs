/*
 * Describes one exchange message and adds a generic wrapper that carries a typed payload. The
 * plain message's serialized fields are mapped by DataContract from lowercase keys such as roomno
 * and addtime. MessageInfo<T> is built from an already filled MessageInfo, so a caller first gets
 * the plain message and then attaches a MessageContent of type T. UserBriefInfo holds the title
 * and head image of a person in a message. ToUserInfo has no DataMember, so the data contract
 * never fills it and code must set it itself.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Privovex.Models.Other;

namespace Privovex.Models.Message
{
    /// <summary>
    /// 交流信息
    /// </summary>
    [DataContract]
    public class MessageInfo : ITimestamp
    {
        /// <summary>
        /// 信息Id
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }

        /// <summary>
        /// 房间Id
        /// </summary>
        [DataMember(Name = "roomno")]
        public string RoomId { get; set; }

        /// <summary>
        /// 消息来源（目前包括直接和股票）
        /// </summary>
        [DataMember(Name = "category")]
        public MessageCategory Category { get; set; }

        /// <summary>
        /// 消息来自
        /// </summary>
        [DataMember(Name = "fromid")]
        public int FromId { get; set; }

        /// <summary>
        /// 消息来自用户信息
        /// </summary>
        [DataMember(Name = "frominfo")]
        public List<UserBriefInfo> FromUserInfo { get; set; }

        /// <summary>
        /// 消息发送的对象
        /// </summary>
        [DataMember(Name = "toid")]
        public int ToId { get; set; }

        /// <summary>
        /// 消息发送对象信息
        /// </summary>
        public UserBriefInfo ToUserInfo { get; set; }

        /// <summary>
        /// 消息类型
        /// </summary>
        [DataMember(Name = "pattern")]
        public MessageContentType Pattern { get; set; }

        /// <summary>
        /// 消息内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        [DataMember(Name = "addtime")]
        public long Timestamp { get; set; }
    }

    /// <summary>
    /// 消息类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MessageInfo<T> : MessageInfo
    {
        /// <summary>
        /// Copies each base property one by one. FromUserInfo and ToUserInfo are reference types,
        /// so the wrapper shares the same list and object as the source. MessageContent is left at
        /// default(T) and must be assigned afterwards.
        /// </summary>
        public MessageInfo(MessageInfo message)
        {
            Id = message.Id;
            RoomId = message.RoomId;
            Category = message.Category;
            FromId = message.FromId;
            FromUserInfo = message.FromUserInfo;
            ToId = message.ToId;
            ToUserInfo = message.ToUserInfo;
            Pattern = message.Pattern;
            Content = message.Content;
            Timestamp = message.Timestamp;
        }

        /// <summary>
        /// 消息内容
        /// </summary>
        public T MessageContent { get; set; }
    }

    /// <summary>
    /// 交流中相关的用户信息（言论发送者或接收者）的简要信息
    /// </summary>
    [DataContract]
    public class UserBriefInfo
    {
        /// <summary>
        /// 标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [DataMember(Name = "topicico")]
        public string HeadImage { get; set; }
    }
}
