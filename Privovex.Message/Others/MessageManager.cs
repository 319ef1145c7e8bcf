/*
 * Keeps private-message conversations and unread counts in one shared instance. Incoming letters
 * from RequestDataLive are moved onto the captured synchronization context, turned into
 * MessageModel and passed to AddMessage, which SendLetter also uses for outgoing letters.
 * AddMessage finds or creates the conversation, re-inserts it with its new Rank and updates the
 * unread counts. NotifyMessageHandler reports each message, and ChangeUnreadMessageAmountHandler
 * reports each change in the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Privovex.AsyncTcp;
using Privovex.DataHub.User;
using Privovex.Message.ViewModels;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.Message;
using Privovex.Utilities.Common;

namespace Privovex.Message.Others
{
    /// <summary>
    /// 私信会话：接收直播服务器转来的私信，按对方保存为会话，记录各会话和总的未读数；发送私信。
    /// 须在界面线程上、连接直播服务器之前首次取用：收到的私信转到该线程处理，登录时送来的离线私信也不会漏掉。
    /// </summary>
    public class MessageManager
    {
        private static MessageManager instance;
        /// <summary>
        /// Captured when the first GetInstance call builds the object, so it is the context of that
        /// calling thread; on a thread without a context it is null.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        private MessageManager()
        {
            Conversations = new ObservableCollectionEx<ConversationViewModel>(new ConversationComparer());
            // The subscription is made in the only constructor call, and nothing in this class
            // removes it.
            RequestDataLive.GetInstance.LetterReaded += OnLetterReaded;
        }

        public static MessageManager GetInstance
        {
            get { return instance ?? (instance = new MessageManager()); }
        }

        /// <summary>
        /// 会话列表：最近有消息的在前
        /// </summary>
        public ObservableCollectionEx<ConversationViewModel> Conversations { get; private set; }

        /// <summary>
        /// 全部会话的未读消息数
        /// </summary>
        public int UnreadMessageAmount { get; private set; }

        /// <summary>
        /// 正在查看的会话；收到它的消息不计未读
        /// </summary>
        public string CurrentRoomId { get; set; }

        /// <summary>
        /// 会话收到或发出一条消息
        /// </summary>
        public event EventHandler<MessageConversationEventArgs> NotifyMessageHandler;

        /// <summary>
        /// 未读总数的变化量
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> ChangeUnreadMessageAmountHandler;

        /// <summary>
        /// 取与对方的会话，没有时新建
        /// </summary>
        public ConversationViewModel OpenConversation(ChatSceneInfo scene)
        {
            // Conversations are matched by the other user's Id, so this method never creates a
            // second conversation with the same user.
            var conversation = Conversations.FirstOrDefault(c => c.ChatToUserId == scene.Id);
            if (conversation == null)
            {
                // A new conversation's Rank is minus the current Unix milliseconds, so it sorts
                // ahead of conversations whose last message is older.
                conversation = new ConversationViewModel
                {
                    RoomId = scene.Id.ToString(),
                    ChatToUserId = scene.Id,
                    MessageCategory = MessageCategory.Personal,
                    Title = scene.Title,
                    RoomImage = scene.RoomImage,
                    Rank = -Time.DateTimeToUnixLong(DateTime.Now),
                    MessageList = new List<MessageModel>()
                };
                Conversations.Add(conversation);
            }

            return conversation;
        }

        public void UpdateConversation(ConversationViewModel conversation, MessageOperationType type)
        {
            // Clears one conversation's unread count and subtracts that count from the total.
            // Nothing happens when the RoomId is unknown or the count is already zero. Example: 3
            // unread messages give a total change of -3.
            var own = Conversations.FirstOrDefault(c => c.RoomId == conversation.RoomId);
            if (own == null || own.UnreadMessageAmount == 0)
            {
                return;
            }

            var amount = own.UnreadMessageAmount;
            own.UnreadMessageAmount = 0;
            ChangeUnreadMessageAmount(-amount);
        }

        /// <summary>
        /// 发送私信，并记入与对方的会话
        /// </summary>
        public void SendLetter(ConversationViewModel conversation, string text)
        {
            var user = CurrentUser.GetInstance.User;
            var letter = new EntityMmsChatInfo
            {
                AddTime = Time.DateTimeToUnixLong(DateTime.Now),
                Category = (int)MessageCategory.Personal,
                Pattern = (int)MessageContentType.文字,
                Content = text,
                UsersId = user.UserId,
                UsersName = user.Nickname ?? "",
                UsersHeadImg = user.HeadImage ?? ""
            };
            // The letter is sent first and then recorded locally as not received, so sending never
            // adds to the unread counts.
            RequestDataLive.GetInstance.RequestLetter(user.UserId, conversation.ChatToUserId, letter);
            AddMessage(new ChatSceneInfo { Id = conversation.ChatToUserId, Title = conversation.Title, RoomImage = conversation.RoomImage },
                ToMessage(letter, conversation.ChatToUserId), false);
        }

        /// <summary>
        /// 注销时清空会话和未读数
        /// </summary>
        public void Clear()
        {
            Conversations.Clear();
            CurrentRoomId = null;
            // Passing the negated total brings it to zero and reports that change to listeners.
            // With a total of 0, no event is raised.
            ChangeUnreadMessageAmount(-UnreadMessageAmount);
        }

        private void OnLetterReaded(object sender, GenericEventArgs<LetterDownward> e)
        {
            // Without a captured context, the letter is handled on whatever thread raised the
            // event.
            if (context == null)
            {
                ReceiveLetter(e.Data);
            }
            else
            {
                // Post queues the work on the captured context, so changes to conversations and
                // the collection happen on that thread.
                context.Post(state => ReceiveLetter(e.Data), null);
            }
        }

        private void ReceiveLetter(LetterDownward letter)
        {
            // Letters without a message body are ignored.
            if (letter.Messages == null)
            {
                return;
            }

            int fromId;
            // If FromId isn't a number, fromId stays 0 and the letter goes into the conversation
            // with user 0.
            int.TryParse(letter.FromId, out fromId);
            AddMessage(new ChatSceneInfo { Id = fromId, Title = letter.Messages.UsersName, RoomImage = letter.Messages.UsersHeadImg },
                ToMessage(letter.Messages, CurrentUser.GetInstance.UserId), true);
        }

        /// <summary>
        /// toId is the receiver: the other user for sent letters, and the current user for received
        /// ones.
        /// </summary>
        private static MessageModel ToMessage(EntityMmsChatInfo letter, int toId)
        {
            return new MessageModel
            {
                Category = MessageCategory.Personal,
                FromId = letter.UsersId,
                FromUserName = letter.UsersName,
                FromUserHeadImage = letter.UsersHeadImg,
                ToId = toId,
                Pattern = letter.Pattern,
                Content = letter.Content,
                Timestamp = letter.AddTime
            };
        }

        /// <summary>
        /// 把消息记入会话并把会话移到最前；收到的消息在会话未被查看时计为未读
        /// </summary>
        private void AddMessage(ChatSceneInfo scene, MessageModel message, bool isReceived)
        {
            var conversation = OpenConversation(scene);
            // The conversation is removed before its Rank changes and re-added afterwards, so its
            // position can follow the new Rank.
            Conversations.Remove(conversation);
            conversation.MessageList.Add(message);
            conversation.LastMessage = new MessageInfo
            {
                Category = message.Category,
                FromId = message.FromId,
                ToId = message.ToId,
                Pattern = (MessageContentType)message.Pattern,
                Content = message.Content,
                Timestamp = message.Timestamp
            };
            // Negating the timestamp gives newer messages smaller ranks. Example: a time of 2000
            // gives -2000, which ranks ahead of -1000.
            conversation.Rank = -message.Timestamp;
            // A received message counts as unread only when its conversation isn't the one being
            // viewed.
            var isUnread = isReceived && conversation.RoomId != CurrentRoomId;
            if (isUnread)
            {
                conversation.UnreadMessageAmount++;
            }
            Conversations.Add(conversation);

            // Copying the handler to a local avoids a null call if the last subscriber leaves
            // between the check and the call.
            var handler = NotifyMessageHandler;
            if (handler != null)
            {
                handler(this, new MessageConversationEventArgs(conversation, message));
            }
            // The total changes only after listeners have seen the message, whereas the
            // conversation's own count changed before they saw it.
            if (isUnread)
            {
                ChangeUnreadMessageAmount(1);
            }
        }

        private void ChangeUnreadMessageAmount(int amount)
        {
            // A zero change raises no event.
            if (amount == 0)
            {
                return;
            }

            // Listeners receive the change, not the new total: one new unread message passes 1,
            // and clearing five passes -5.
            UnreadMessageAmount += amount;
            var handler = ChangeUnreadMessageAmountHandler;
            if (handler != null)
            {
                handler(this, new GenericEventArgs<int>(amount));
            }
        }
    }
}
