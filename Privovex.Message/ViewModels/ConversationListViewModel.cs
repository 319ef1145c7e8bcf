/*
 * View model for the private message page. It shows MessageManager's shared conversation list,
 * fills Messages when a conversation is selected, and appends messages as NotifyMessageHandler
 * reports them. It sends text through MessageManager. Selecting a conversation marks it as the one
 * being viewed, so its incoming messages don't count as unread.
 */
using System.Linq;
using System.Windows.Input;
using Privovex.Message.Others;
using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;

namespace Privovex.Message.ViewModels
{
    /// <summary>
    /// 私信：会话列表、选中会话的消息和发送
    /// </summary>
    public class ConversationListViewModel : ViewModelBase, IView
    {
        private ConversationViewModel currentConversation;
        private string messageText;
        private RelayCommand sendCommand;

        public ConversationListViewModel()
        {
            Messages = new ObservableCollectionEx<ChatMessageModel>();
            // The handler is removed again in OnDispose; otherwise the shared MessageManager would
            // keep this object reachable.
            MessageManager.GetInstance.NotifyMessageHandler += OnNotifyMessage;
        }

        public ObservableCollectionEx<ConversationViewModel> Conversations
        {
            get { return MessageManager.GetInstance.Conversations; }
        }

        /// <summary>
        /// 选中的会话：显示它的消息，并清除它的未读数
        /// </summary>
        public ConversationViewModel CurrentConversation
        {
            get { return currentConversation; }
            set
            {
                // 会话收到消息时在列表中移除后重新插入，列表因此把选中项置空：不理会空值
                if (value == null)
                {
                    return;
                }

                currentConversation = value;
                // From here on, received messages for this room are not counted as unread.
                MessageManager.GetInstance.CurrentRoomId = value.RoomId;
                MessageManager.GetInstance.UpdateConversation(value, MessageOperationType.UpDate);
                Messages.Clear();
                // Messages is rebuilt from the conversation's list in the order the messages were
                // recorded.
                Messages.AddRange(value.MessageList.Select(m => new ChatMessageModel(new Message(m))));
                OnPropertyChanged("CurrentConversation");
            }
        }

        public ObservableCollectionEx<ChatMessageModel> Messages { get; private set; }

        public string MessageText
        {
            get { return messageText; }
            set
            {
                messageText = value;
                OnPropertyChanged("MessageText");
            }
        }

        public ICommand SendCommand
        {
            get { return sendCommand ?? (sendCommand = new RelayCommand(OnSend)); }
        }

        /// <summary>
        /// state 为 ChatSceneInfo 时打开与该用户的会话，否则重新选中当前会话
        /// </summary>
        public void Activated(object state)
        {
            var scene = state as ChatSceneInfo;
            // Without a scene, the current conversation is assigned again, which re-runs the
            // setter to clear unread messages and reload the list. If none is selected, the null
            // is ignored.
            CurrentConversation = scene != null ? MessageManager.GetInstance.OpenConversation(scene) : CurrentConversation;
        }

        private void OnSend(object para)
        {
            var text = CommonFuntions.RemoveNewLine(MessageText, true);
            // Nothing is sent when no conversation is selected or when no text is left after
            // RemoveNewLine.
            if (CurrentConversation == null || string.IsNullOrEmpty(text))
            {
                return;
            }

            // The sent letter reaches Messages through NotifyMessageHandler, so it isn't added
            // here.
            MessageManager.GetInstance.SendLetter(CurrentConversation, text);
            // The input box is cleared only after a letter has been sent.
            MessageText = string.Empty;
        }

        private void OnNotifyMessage(object sender, MessageConversationEventArgs e)
        {
            // Only messages for the shown conversation are appended to Messages; other
            // conversations change only in MessageManager's list.
            if (e.Conversation == CurrentConversation)
            {
                Messages.Add(new ChatMessageModel(new Message(e.Message)));
                OnPropertyChanged("CurrentConversation");
            }
        }

        protected override void OnDispose()
        {
            MessageManager.GetInstance.NotifyMessageHandler -= OnNotifyMessage;
        }
    }
}
