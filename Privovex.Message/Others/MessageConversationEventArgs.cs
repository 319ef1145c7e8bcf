/*
 * Event data MessageManager raises after a sent or received message is recorded, carrying the
 * conversation it went into and the message itself.
 */
using System;
using Privovex.Message.ViewModels;
using Privovex.Models;

namespace Privovex.Message.Others
{
    /// <summary>
    /// 会话收到或发出了一条消息
    /// </summary>
    public class MessageConversationEventArgs : EventArgs
    {
        public MessageConversationEventArgs(ConversationViewModel conversation, MessageModel message)
        {
            Conversation = conversation;
            Message = message;
        }

        public ConversationViewModel Conversation { get; private set; }
        public MessageModel Message { get; private set; }
    }
}
