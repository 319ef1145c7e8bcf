/*
 * Builds the message module's main screen model. The constructor registers the comment, praise and
 * chat list views under their names, then creates one menu item per name. The base class turns
 * each item into a command that opens the view whose name equals the item's Title, so titles and
 * view names must match exactly.
 */
using System.Collections.ObjectModel;
using Privovex.Message.Others;
using Privovex.Message.Views;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Message.ViewModels
{
    /// <summary>
    /// 消息模块的主界面：评论、赞、聊天三个视图，以 MessageNavigateMessage 切换；
    /// 由 NavigateMainControlBase 显示，Activated 的 state 为导航消息（如聊天加 ChatSceneInfo）或空（打开评论）
    /// </summary>
    public class MessageMainViewModel : MainViewModelBase<MessageNavigateMessage>
    {
        private const string CommentViewName = "评论";
        private const string PraiseViewName = "赞";

        public MessageMainViewModel()
        {
            // ToString() gives the member name 聊天, so the chat view's name and its menu title are
            // the same string.
            var chatViewName = MessageViewType.聊天.ToString();
            SetupView(CommentViewName, new CommentMessageListControl(MessageViewType.Comment));
            SetupView(PraiseViewName, new CommentMessageListControl(MessageViewType.Praise));
            SetupView(chatViewName, new ConversationListControl());
            MenuItems = new ObservableCollection<MainMenuItem>
            {
                new MainMenuItem { Title = CommentViewName },
                new MainMenuItem { Title = PraiseViewName },
                new MainMenuItem { Title = chatViewName }
            };
        }
    }
}
