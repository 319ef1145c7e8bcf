/*
 * Code-behind for the conversation list. It creates its own view model, and on unload it clears
 * the shared MessageManager's current room, so no conversation counts as open while the view is
 * away.
 */
using System.Windows;
using Privovex.Message.Others;
using Privovex.Message.ViewModels;
using Privovex.Utilities.Others;

namespace Privovex.Message.Views
{
    /// <summary>
    /// 私信：会话列表和选中会话的消息
    /// </summary>
    public partial class ConversationListControl : NavigateControlBase
    {
        public ConversationListControl()
        {
            InitializeComponent();
            DataContext = new ConversationListViewModel();
        }

        /// <summary>
        /// 离开聊天视图后，收到的消息都计为未读；再次进入时由 Activated 重新选中会话
        /// </summary>
        private void ConversationListControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            MessageManager.GetInstance.CurrentRoomId = null;
        }
    }
}
