using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Privovex.Utilities.Common;
using Privovex.AsyncTcp;
using Privovex.Models.EventArg;
using Privovex.Models;
using Privovex.Message;

namespace Privovex.ChatRoom
{
    public class ChatRoomViewModel : ViewModelBase
    {
        public ChatRoomViewModel()
        {
            ChatMessages = new ObservableCollectionEx<ChatMessageModel>();
        }

        public ObservableCollectionEx<ChatMessageModel> ChatMessages { get; private set; }
        public ChatRoom CurrentWindow { get; set; }
        public void ClearMessages()
        {
            ChatMessages.Clear();
        }
        public void OnReceivedChatInfo(object sender, GenericEventArgs<ChatInfoList> e)
        {
            ChatInfoList chatList = e.Data;
            foreach (ChatInfo item in chatList.chart_records)
            {
                // Live messages are appended in arrival order with no sorting.
                ChatMessages.Add(new ChatMessageModel(new Message.Message(item)));
            }
        }

        public void OnGetChatList(object sender, GenericEventArgs<ChatInfoList> e)
        {
            // Unsubscribes on the first reply so the history list is added only once, even if more
            // replies arrive.
            RequestDataLive.GetInstance.ReceivedRoomChatListHandler -= OnGetChatList;
            AddChatsToCommonRoom(e.Data);
        }

        public void AddChatsToCommonRoom(ChatInfoList list)
        {
            if (list == null)
            {
                return;
            }
            List<ChatInfo> chatList = list.chart_records;
            // Oldest first by chartTime. OrderBy is stable, so records with equal times keep their
            // server order.
            chatList = chatList.OrderBy((ChatInfo chatInfo) => chatInfo.chartTime).ToList();
            List<ChatMessageModel> chatMsgList = chatList.Select((ChatInfo chat) => new
            {
                Chat = chat,
                item = new ChatMessageModel(new Message.Message(chat))
            }).Select(e => e.item).ToList();
            foreach (ChatMessageModel chat in chatMsgList)
            {
                // Each item is queued separately at Background priority, so input stays
                // responsive. Items with the same priority run in queue order, so the sorted order
                // is kept in ChatMessages.
                CurrentWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(AddItem), chat);
            }
        }

        private void AddItem(object item)
        {
            ChatMessageModel chatMsg = item as ChatMessageModel;
            if (chatMsg != null)
            {
                ChatMessages.Add(chatMsg);
            }
        }

        private void ScrollToListviewBottom()
        {
            if (CurrentWindow != null)
            {
                Border border = (Border)VisualTreeHelper.GetChild(CurrentWindow, 0);
                DependencyObject child = VisualTreeHelper.GetChild(border, 0);
                ScrollViewer view = child as ScrollViewer;
                if (view != null)
                {
                    view.ScrollToBottom();
                }
            }
        }
    }
}
