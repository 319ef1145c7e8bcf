/*
 * Code-behind for the chat room control. It owns one ChatRoomViewModel and passes itself in as
 * CurrentWindow, so the view model can queue work on this control's dispatcher. It forwards send,
 * enter and leave calls to that view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privovex.ChatRoom
{
    /// <summary>
    /// ChatRoom.xaml 的交互逻辑
    /// </summary>
    public partial class ChatRoom : UserControl
    {
        private readonly ChatRoomViewModel chatRoomViewModel;
        public ChatRoom()
        {
            InitializeComponent();
            chatRoomViewModel = new ChatRoomViewModel() { CurrentWindow = this };
            DataContext = chatRoomViewModel;
        }

        private void SendMessageButton_Click(object sender, RoutedEventArgs e)
        {
            // When SendMessage refuses null or empty text, the text box keeps its contents; it is
            // cleared and refocused only after a send.
            if (!chatRoomViewModel.SendMessage(ChatContenTextBox.Text))
            {
                return;
            }
            ChatContenTextBox.Text = "";
            ChatContenTextBox.Focus();
        }

        /// <summary>
        /// 进入直播间前由房间界面调用（在 RequestDataLive.OperateRoom(Join, ...) 之前），以收到进入后的聊天记录
        /// </summary>
        public void EnterRoom()
        {
            chatRoomViewModel.EnterRoom();
        }

        /// <summary>
        /// 离开直播间时由房间界面调用
        /// </summary>
        public void LeaveRoom()
        {
            chatRoomViewModel.LeaveRoom();
        }

        private void ChatRoom_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
