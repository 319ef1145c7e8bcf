/*
 * Wraps a Message for chat lists. ChatTime is converted from the Unix millisecond timestamp each
 * time it is read.
 */
using System;
using Privovex.Utilities.Common;

namespace Privovex.Message
{
    /// <summary>
    /// 聊天列表中的一项
    /// </summary>
    public class ChatMessageModel
    {
        public ChatMessageModel(Message message)
        {
            Message = message;
        }

        public Message Message { get; private set; }

        public DateTime ChatTime
        {
            get { return Time.UnixLongToDateTime(Message.Timestamp); }
        }
    }
}
