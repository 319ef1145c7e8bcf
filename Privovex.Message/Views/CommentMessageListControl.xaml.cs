/*
 * Hosts a list of received comments or praises. InitializeComponent must run first so that
 * GridPagingBar exists when it is passed, with the view type, to the list's view model.
 */
using Privovex.Message.ViewModels;
using Privovex.Models.GlobalDefines;
using Privovex.Utilities.Others;

namespace Privovex.Message.Views
{
    /// <summary>
    /// 收到的评论或赞的列表，每页15条
    /// </summary>
    public partial class CommentMessageListControl : NavigateControlBase
    {
        public CommentMessageListControl(MessageViewType viewType)
        {
            InitializeComponent();
            DataContext = new CommentMessageListViewModel(GridPagingBar, viewType);
        }
    }
}
