/*
 * Keeps the observable list of chat items shown by the chat room control and ties it to events on
 * the RequestDataLive singleton. EnterRoom clears the list and subscribes two handlers. The room's
 * chat history arrives once, is sorted by time and is queued onto the control's dispatcher item by
 * item, while later chats are appended as they arrive. LeaveRoom and disposal remove both
 * handlers, so the singleton stops calling into this instance. Outgoing text goes straight to
 * RequestDataLive.Chat.
 */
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

        /// <summary>
        /// 请求进入直播间之前调用：清空列表，接收进入后的聊天记录（一次）和此后的每条聊天
        /// </summary>
        public void EnterRoom()
        {
            ClearMessages();
            // Unsubscribing first lets EnterRoom be called again without attaching each handler
            // twice, which would add every incoming chat twice.
            LeaveRoom();
            RequestDataLive.GetInstance.ReceivedRoomChatListHandler += OnGetChatList;
            RequestDataLive.GetInstance.ReceivedChatInfoHandler += OnReceivedChatInfo;
        }

        /// <summary>
        /// 离开直播间时调用：不再接收聊天
        /// </summary>
        public void LeaveRoom()
        {
            RequestDataLive.GetInstance.ReceivedRoomChatListHandler -= OnGetChatList;
            RequestDataLive.GetInstance.ReceivedChatInfoHandler -= OnReceivedChatInfo;
        }

        /// <summary>
        /// 向直播间发送聊天；只有 null 或空文本不发送并返回 false，只含空白的文本照样发送
        /// </summary>
        public bool SendMessage(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            RequestDataLive.GetInstance.Chat(text);
            return true;
        }

        protected override void OnDispose()
        {
            // Removes the singleton's references to this instance's handlers, so a disposed view
            // model receives no more chats.
            LeaveRoom();
        }

        public void ClearMessages()
        {
            ChatMessages.Clear();
        }
        public void OnReceivedChatInfo(object sender, GenericEventArgs<ChatInfoList> e)
        {
            ChatInfoList chatList = e.Data;
            // Records are appended in the order received, unsorted, and are added directly rather
            // than through the dispatcher as the history list is.
            foreach (ChatInfo item in chatList.chart_records)
            {
                ChatMessages.Add(new ChatMessageModel(new Message.Message(item)));
            }
        }

        public void OnGetChatList(object sender, GenericEventArgs<ChatInfoList> e)
        {
            // The handler detaches itself before doing any work, so only the first history list
            // after EnterRoom is used; later lists are ignored until EnterRoom subscribes again.
            RequestDataLive.GetInstance.ReceivedRoomChatListHandler -= OnGetChatList;
            AddChatsToCommonRoom(e.Data);
        }

        public void AddChatsToCommonRoom(ChatInfoList list)
        {
            if (list == null)
            {
                return;
            }
            foreach (ChatMessageModel chat in SortChats(list))
            {
                // Items are queued at Background priority. Operations of equal priority run in
                // queue order, so the sorted order is kept, and the list grows only after pending
                // higher-priority UI work.
                CurrentWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(AddItem), chat);
            }
        }

        /// <summary>
        /// 聊天记录按时间先后转为列表项
        /// </summary>
        public static List<ChatMessageModel> SortChats(ChatInfoList list)
        {
            List<ChatInfo> chatList = list.chart_records;
            // OrderBy is stable. For example, records A and B with equal chartTime and an earlier
            // C come out as C, A, B.
            chatList = chatList.OrderBy((ChatInfo chatInfo) => chatInfo.chartTime).ToList();
            return chatList.Select((ChatInfo chat) => new ChatMessageModel(new Message.Message(chat))).ToList();
        }

        private void AddItem(object item)
        {
            // Anything that is not a ChatMessageModel is dropped without notice.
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
