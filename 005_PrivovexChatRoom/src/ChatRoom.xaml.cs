using Privovex.AsyncTcp;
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
            // The view model needs this control's Dispatcher to queue history items onto the UI
            // thread.
            chatRoomViewModel = new ChatRoomViewModel() { CurrentWindow = this };
            DataContext = chatRoomViewModel;
        }

        private void SendMessageButton_Click(object sender, RoutedEventArgs e)
        {
            string messageText = ChatContenTextBox.Text;
            // Only null or empty text is skipped. Whitespace-only text is still sent.
            if (string.IsNullOrEmpty(messageText))
            {
                return;
            }
            RequestDataLive.GetInstance.Chat(messageText);
            // Cleared only after Chat returns. Focus goes back so the next message can be typed at
            // once.
            ChatContenTextBox.Text = "";
            ChatContenTextBox.Focus();
        }

        private void ChatRoom_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
