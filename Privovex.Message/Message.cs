/*
 * Read-only chat message built from either a live-room ChatInfo or a private MessageModel, so both
 * kinds can show in one list.
 */
using Privovex.Models;

namespace Privovex.Message
{
    /// <summary>
    /// 一条聊天消息：直播间的聊天或私信
    /// </summary>
    public class Message
    {
        public Message(ChatInfo chat)
        {
            // HeadImage is not set from ChatInfo, so it stays null for messages built this way.
            FromId = chat.accountFrom;
            NickName = chat.nickName;
            Content = chat.chatMsg;
            Timestamp = chat.chartTime;
        }

        public Message(MessageModel message)
        {
            FromId = message.FromId;
            NickName = message.FromUserName;
            HeadImage = message.FromUserHeadImage;
            Content = message.Content;
            Timestamp = message.Timestamp;
        }

        public long FromId { get; private set; }
        public string NickName { get; private set; }
        public string HeadImage { get; private set; }
        public string Content { get; private set; }

        /// <summary>
        /// 发送时间（Unix 毫秒）
        /// </summary>
        public long Timestamp { get; private set; }
    }
}
