/*
 * Lists the comments on one plan in pages of 10 through a GridPaging control and lets the user
 * post a comment or reply to one. ExecuteQuery is handed to the control as its query callback and
 * is also used by UpdateCurrentListData, which queues a load on the control's dispatcher.
 * Activation loads page 1. A new comment reloads the current page, and a successful reply reloads
 * page 1. Replies open a modal ReplyCommentWindow whose completion event drives that refresh.
 */
using System;
using System.Windows;
using Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails;
using Privovex.DataApi.Dashboard;
using Privovex.DataHub.User;
using Privovex.Controls.Others;
using Privovex.Log4net;
using Privovex.Models.Dashboard;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Message;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using System.Windows.Input;

namespace Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails
{
    internal class WealthPlanCommentsViewModel : ViewModelBase, IView
    {
        private const int PageSize = 10;
        private string planCommentContent;
        private RelayCommand replyCommand;
        /// <summary>
        /// Holds the open reply dialog, so OnCommentReplied can detach from it.
        /// </summary>
        private ReplyCommentWindow replyCommentWindow;
        private RelayCommand submitCommentCommand;

        public WealthPlanCommentsViewModel(GridPaging gridPagingBar, int id)
        {
            CurrentGridPagingControl = gridPagingBar;
            PlanId = id;
            PlanComments = new ObservableCollectionEx<WealthPlanComment>();
            InitPaging();
        }

        private int PlanId { get; set; }

        public ObservableCollectionEx<WealthPlanComment> PlanComments { get; set; }

        public string PlanCommentContent
        {
            get
            {
                return planCommentContent;
            }
            set
            {
                if (planCommentContent != value)
                {
                    planCommentContent = value;
                    OnPropertyChanged("PlanCommentContent");
                }
            }
        }

        public ICommand SubmitCommentCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return submitCommentCommand ??
                       (submitCommentCommand = new RelayCommand(OnSubmitComment));
            }
        }

        public ICommand ReplyCommand
        {
            get
            {
                return replyCommand ??
                       (replyCommand = new RelayCommand(OnReply));
            }
        }

        public void Activated(object state)
        {
            UpdateCurrentListData(true);
        }

        /// <summary>
        /// Only a WealthPlanComment parameter does anything; anything else is ignored. The reply
        /// targets the comment's own Id and PId.
        /// </summary>
        private void OnReply(object para)
        {
            var comment = para as WealthPlanComment;
            if (comment == null)
            {
                return;
            }
            var commentReply = new CommentReply
            {
                UserId = CurrentUser.GetInstance.UserId,
                CommentSource = CommentSource.财富计划,
                ReplyType = ReplyType.PComment,
                IdToBeReplied = comment.Id,
                PIdToBeReplied = comment.PId
            };
            // A comment with no user info opens no dialog, since the window needs the first
            // entry's Nickname.
            if (comment.UserInfo.Count <= 0)
            {
                return;
            }
            replyCommentWindow = new ReplyCommentWindow(commentReply, comment.UserInfo[0].Nickname) {Owner = Application.Current.MainWindow};
            replyCommentWindow.CommentRepliedHandler += OnCommentReplied;
            // ShowDialog blocks until the window closes; the result comes back through
            // CommentRepliedHandler.
            replyCommentWindow.ShowDialog();
        }

        /// <summary>
        /// Detaches and drops the dialog before refreshing. A true result means the reply was
        /// posted, and then the list returns to page 1.
        /// </summary>
        private void OnCommentReplied(object sender, GenericEventArgs<bool> e)
        {
            if (replyCommentWindow != null)
            {
                replyCommentWindow.CommentRepliedHandler -= OnCommentReplied;
                replyCommentWindow = null;
            }
            if (e.Data)
            {
                UpdateCurrentListData(true);
            }
        }

        /// <summary>
        /// Line breaks are stripped by CommonFuntions.RemoveNewLine first. A null or empty result
        /// is rejected before anything is sent.
        /// </summary>
        private void OnSubmitComment(object para)
        {
            var commentContent = CommonFuntions.RemoveNewLine(PlanCommentContent, true);
            if (string.IsNullOrEmpty(commentContent))
            {
                MessageBox.Show("请输入有效的评论内容。");
                return;
            }
            try
            {
                WealthPlanManager.CommentWealthPlan(new SubmittedWealthPlanComment
                {
                    Id = PlanId,
                    UserId = CurrentUser.GetInstance.UserId,
                    Content = commentContent
                });
                // Cleared only after a successful send. On an exception the text stays in the box
                // for another try.
                PlanCommentContent = string.Empty;
                // Reloads the page last loaded, not page 1.
                UpdateCurrentListData();
            }
            catch (Exception ex)
            {
                var log = string.Format("评论财富计划时，发生错误：{0}", ex.Message);
                Log4NetLogger.GetInstance.Logger.Error(log);
                MessageBox.Show(log);
            }
        }

        private GridPaging CurrentGridPagingControl { get; set; }

        private int CurrentPageIndex { get; set; }

        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        /// <summary>
        /// With isFirst the load targets page 1; otherwise it targets CurrentPageIndex, which only
        /// a successful ExecuteQuery updates.
        /// </summary>
        private void UpdateCurrentListData(bool isFirst = false)
        {
            var pageIndex = isFirst ? 1 : CurrentPageIndex;
            CurrentGridPagingControl.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ExecuteQuery(pageIndex, PageSize))
                {
                    // Sets the control's page to the one just loaded. A failed load leaves the
                    // control unchanged.
                    CurrentGridPagingControl.PageIndex = pageIndex;
                }
            }));
        }

        /// <summary>
        /// Public because the paging control calls it. On failure it logs, shows the error and
        /// returns false, and the current list stays as it was.
        /// </summary>
        public bool ExecuteQuery(int index, int size)
        {
            try
            {
                int totalCount;
                var list = WealthPlanManager.GetWealthPlanComments(new QueryWealthPlanComment
                {
                    Id = PlanId,
                    PageIndex = index,
                    PageSize = size
                }, out totalCount);
                CurrentGridPagingControl.TotalCount = totalCount;
                CurrentPageIndex = index;
                PlanComments.Clear();
                PlanComments.AddRange(list);
                return true;
            }
            catch (Exception ex)
            {
                var log = string.Format("获取财富计划评论时，发生错误：{0}", ex.Message);
                Log4NetLogger.GetInstance.Logger.Error(log);
                MessageBox.Show(log);
            }
            return false;
        }
    }
}
