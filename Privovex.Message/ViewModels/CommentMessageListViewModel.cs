/*
 * Loads pages of comment messages for the current user and lets the view reply to a comment or
 * jump to the topic that comment belongs to. A page load starts from Activated, which always asks
 * for page 1, or from the paging bar, which calls ExecuteQuery through its ExecuteQueryFunc. The
 * query runs as a background task, sends the total and page index back to the bar through its
 * dispatcher, and refills CommentMessages after SplitRelateInfos has processed each item. The
 * constructor must set CurrentGridPagingControl before InitPaging, because InitPaging writes to
 * that control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Message;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Message.Others;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Message;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;

namespace Privovex.Message.ViewModels
{
    public class CommentMessageListViewModel : ViewModelBase, IView 
    {
        /// <summary>
        /// Passed to CommentMessageManager with every page request, so one instance serves one kind
        /// of comment list.
        /// </summary>
        private readonly MessageViewType viewType;
        private RelayCommand goToOriginalTopicCommand;
        private RelayCommand replyCommand;
        /// <summary>
        /// Rows per page, written into the paging bar and reused by UpdateCurrentListData so that
        /// both sides ask for the same page size.
        /// </summary>
        private const int PageSize = 15;

        public CommentMessageListViewModel(GridPaging gridPagingBar, MessageViewType viewType)
        {
            this.viewType = viewType;
            // Init runs first so that CommentMessages exists before any query can fill it.
            Init();
            CurrentGridPagingControl = gridPagingBar;
            // Relies on the control assigned on the line above, and routes the bar's page changes
            // to ExecuteQuery.
            InitPaging();
        }
        public ObservableCollectionEx<CommentInfo> CommentMessages { get; set; }

        public ICommand ReplyCommand
        {
            get
            {
                return replyCommand ?? (replyCommand = new RelayCommand(OnReply));
            }
        }

        public ICommand GoToOriginalTopicCommand
        {
            get
            {
                return goToOriginalTopicCommand ?? (goToOriginalTopicCommand = new RelayCommand(OnGoToOriginalTopic));
            }
        }

        public string NullMessage { get { return "当前没有新消息。"; } }

        /// <summary>
        /// A bool state refreshes only when it is true, and any other state, including null, always
        /// refreshes; a refresh reloads page 1, not the current page.
        /// </summary>
        public void Activated(object state)
        {
            isFirstLoaded = true;
            var needRefresh = false;
            if (state is bool)
            {
              if((bool)state)
                  needRefresh = true;
            }
            else
            {
                needRefresh = true;
            }
            if (needRefresh)
                UpdateCurrentListData(true);
        }

        /// <summary>
        /// Only a CommentInfo argument is acted on. The reply records the comment's Id, PId and
        /// Category, and the dialog is modal and owned by the main window.
        /// </summary>
        private void OnReply(object para)
        {
            var info = para as CommentInfo;
            if (info == null)
                return;
            var reply = new CommentReply
            {
                UserId = CurrentUser.GetInstance.UserId,
                CommentSource = info.Category,
                ReplyType = ReplyType.Comment,
                IdToBeReplied = info.Id,
                PIdToBeReplied = info.PId
            };
            var replyWindow = new ReplyCommentWindow(reply, info.Nickname)
                                  {
                                      Owner = Application.Current.MainWindow
                                  };
            replyWindow.ShowDialog();
        }

        /// <summary>
        /// Accepts either a mouse-event wrapper from a ListBox, using its selected item, or a
        /// CommentInfo directly; with no usable item nothing happens.
        /// </summary>
        private void OnGoToOriginalTopic(object para)
        {
            CommentInfo info;
            var eventArgs = para as EventToCommandArgs<MouseButtonEventArgs>;
            if (eventArgs != null)
            {
                var listBox = eventArgs.Sender as ListBox;
                 info = listBox.SelectedItem as CommentInfo;
            }
            else
            {
                info = para as CommentInfo;
            }    
            if (info == null)
                return;
            GoToOriginalTopic(info);
        }

        /// <summary>
        /// 发送转到 info 所在主题的三级导航消息：主界面、交易界面的视图、详情页（带主题的 PId）；
        /// 没有主题信息的项不发送
        /// </summary>
        public static void GoToOriginalTopic(CommentInfo info)
        {
            if (info.MainTopic == null)
                return;
            // A topic posted by the current user opens under MyTopic, and anyone else's opens
            // under TopicDetail.
            var naviType = info.MainTopic.UserId == CurrentUser.GetInstance.UserId
                               ? MainViewType.MyTopic
                               : MainViewType.TopicDetail;
            string viewMode;
            string topicContent;
            // Only Suggestion and Strategies map to a dashboard view, so comments in any other
            // category send no message.
            switch (info.Category)
            {
                case CommentSource.Suggestion:
                    viewMode = DashboardViewType.TradingSuggestion.ToString();
                    topicContent = "操盘建议详情";
                    break;
                case CommentSource.Strategies:
                    viewMode = DashboardViewType.WealthPlan.ToString();
                    topicContent = "财富计划详情";
                    break;
                default:
                    return;
            }
            // The navigation nests three levels: main view, then dashboard view mode, then the
            // detail page that carries the topic's PId.
            var sendMsg = new NavigateMessage(viewMode, new NavigateMessage(topicContent, info.MainTopic.PId,false),false);
            var message = new MainViewNavigateMessage(naviType.ToString(), sendMsg);
            Messenger.Default.Send(message);
        }

        private void Init()
        {
            CommentMessages = new ObservableCollectionEx<CommentInfo>(new MessageComparer<CommentInfo>());
        }

        private GridPaging CurrentGridPagingControl { get; set; }
        private int CurrentPageIndex { get; set; }

        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }

        private void UpdateCurrentListData(bool isFirst = false)
        {
            // A first load always requests page 1; otherwise the page last fetched successfully is
            // loaded again.
            var queryPageIndex = isFirst ? 1 : CurrentPageIndex;
            ExecuteQuery(queryPageIndex, PageSize);
        }

        private bool isFirstLoaded;
        private int total;

        /// <summary>
        /// Returns true as soon as the background task starts, not when data arrives, so the result
        /// says nothing about success. For example, with 40 comments in all and page 3 requested,
        /// the bar is set to TotalCount 40 and PageIndex 3.
        /// </summary>
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            Action action = () =>
                                {
                                    try
                                    {
                                        var requestInfo = new RequestUserInfo
                                                              {
                                                                  PageIndex = pageIndex,
                                                                  PageSize = pageSize,
                                                                  UserId = CurrentUser.GetInstance.UserId
                                                              };
                                        // Fills the total field with the full count across all
                                        // pages, not just this page.
                                        var commentInfos = CommentMessageManager.GetCommentMessageList(requestInfo, viewType,
                                                                                           out total);
                                        // The bar is a UI control, so its count and index are set
                                        // through its dispatcher and not directly from the
                                        // background thread.
                                        CurrentGridPagingControl.Dispatcher.BeginInvoke(new Action(() =>
                                                                                               {
                                                                                                   CurrentGridPagingControl.TotalCount = total;
                                                                                                   CurrentGridPagingControl.PageIndex = pageIndex;
                                                                                               }));
                                        // Recorded only after a successful fetch, so a failed
                                        // request leaves the previous index in place for later
                                        // refreshes.
                                        CurrentPageIndex = pageIndex;
                                        CommentMessages.Clear();
                                        // Items are split before they enter the collection, so
                                        // bound views already see MainTopic and QuoteComment set
                                        // on each item.
                                        SplitRelateInfos(commentInfos);
                                        CommentMessages.AddRange(commentInfos);
                                    }
                                    catch (Exception ex)
                                    {
                                        // If the fetch fails, the list keeps its old contents, and
                                        // the error is logged and shown in a message box.
                                        var error = "获取信息列表时，发生错误：" + ex.Message;
                                        Log4NetLogger.GetInstance.Logger.Error(error);
                                        MessageBox.Show(error);
                                    }
                                };
            var backgroundTask = new ThreadableItemViewModel() { TaskAction = action };
            backgroundTask.Run();
            return true;
        }

        /// <summary>
        /// 把每项的 RelateInfos 分为主题（MainTopic）和被引用的评论（QuoteComment），并去掉换行
        /// </summary>
        public static void SplitRelateInfos(IEnumerable<CommentInfo> commentInfos)
        {
            // Items are changed in place. A related info with IsTopic 1 becomes MainTopic and one
            // with 0 becomes QuoteComment; other values only have their newlines removed. If
            // several related infos share a flag, the last one wins.
            foreach (var item in commentInfos)
            {
                if (item.RelateInfos == null)
                    continue;
                foreach (var related in item.RelateInfos)
                {
                    related.Content = CommonFuntions.RemoveNewLine(related.Content, false);
                    if (related.IsTopic == 1)
                    {
                        item.MainTopic = related;
                    }
                    else if (related.IsTopic == 0)
                    {
                        item.QuoteComment = related;
                    }
                }
            }
        }
    }
}
