/*
 * Drives the comment page for one trading forecast. Activated takes a forecast view model or an
 * id, then fetches the forecast and its first page of comments. Each fetch runs as an action
 * handed to ThreadableItemViewModel, and its results flow back into ForecastComments, CommentCount
 * and the shared GridPaging control, which requests other pages through ExecuteQuery.
 * ForecastItemId is the key every query reads, so it must be set before any load. Replying opens a
 * modal window and reloads page one when the reply succeeds. The owning CommentForecastControl
 * must be assigned before activation, because the forecast fetch renders its HTML there.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Privovex.Controls.Others;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.Forecast.Others;
using Privovex.Models.Interfaces;
using Privovex.Models.Forecast;
using Privovex.Utilities.Others;
using Privovex.Utilities.Common;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Models.Message;

namespace Privovex.Forecast.ViewModels
{
    public class CommentForecastViewModel:ViewModelBase,IView
    {
        /// <summary>
        /// Comments per page; InitPaging gives the same value to the paging control, so the bar and
        /// the requests agree.
        /// </summary>
        private const int PageSize = 10;

        private int commentCount;
        private ForecastItemViewModel currentForecastItemViewModel;
        private RelayCommand goBackCommand;
        private RelayCommand replyCommand;
        /// <summary>
        /// Held only while the reply dialog is open, so OnCommentReplied can detach its handler and
        /// drop the window.
        /// </summary>
        private ReplyCommentWindow replyCommentWindow;
        /// <summary>
        /// Backing field of PageIndex; ExecuteQuery tracks the loaded page in CurrentPageIndex
        /// instead.
        /// </summary>
        private int index;
        private int totalCount;

        /// <summary>
        /// The paging bar is stored and wired in InitPaging before any data loads; the comment
        /// collection starts empty.
        /// </summary>
        public CommentForecastViewModel(GridPaging gridPagingBar)
        {
            CurrentGridPagingControl=gridPagingBar;
            ForecastComments = new Utilities.Common.ObservableCollectionEx<ForecastComment>(null);

            InitPaging();
        }

        public Views.CommentForecastControl CommentForecastControl { get; set; }

        public Utilities.Common.ObservableCollectionEx<ForecastComment> ForecastComments { get; set; }

        public ForecastItemViewModel CurrentForecastItemViewModel
        {
            get { return currentForecastItemViewModel; }
            // Setting this also copies the new item's Id into ForecastItemId, so the value must
            // not be null.
            set
            {
                currentForecastItemViewModel = value;
                ForecastItemId = currentForecastItemViewModel.Id;

                OnPropertyChanged("CurrentForecastItemViewModel");
            }
        }

        public int CommentCount
        {
            get { return commentCount; }
            // Writes through to the current forecast's Reviews so the forecast header shows the
            // same count as the comment list; before a forecast is loaded, only the local field
            // changes.
            set
            {
                if (CurrentForecastItemViewModel != null)
                {
                    CurrentForecastItemViewModel.Reviews = value;
                }

                commentCount = value;
                OnPropertyChanged("CommentCount");
            }
        }

        public ICommand GoBackCommand
        {
            get
            {
                return goBackCommand ?? (goBackCommand = new RelayCommand(GoBack));
            }
        }

        public ICommand ReplyCommand
        {
            get { return replyCommand ?? (replyCommand = new RelayCommand(OnReply)); }
        }

        /// <summary>
        /// The forecast whose comments are queried; each ExecuteQuery action reads it at the moment
        /// it runs.
        /// </summary>
        private int ForecastItemId { get; set; }

        /// <summary>
        /// 被激活，参数为ForcastItemViewModel
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
            // Accepts either a ForecastItemViewModel or a boxed int id; any other state, null
            // included, leaves the view unchanged.
            int forecastItemId;

            ForecastItemViewModel forecastItem = state as ForecastItemViewModel;
            if (forecastItem != null)
            {
                forecastItemId = forecastItem.Id;
            }else if (state is int)
            {
                forecastItemId = (int) state;
            }
            else
            {
                return;
            }

            // The id is stored before both loads start, so the comment query below targets the new
            // forecast even while the forecast itself is still being fetched.
            ForecastItemId = forecastItemId;
            RerequestForecast(forecastItemId);

            // Always restarts at page 1, dropping whatever page the previous forecast was on.
            UpdateCurrentListData(true);
        }

        /// <summary>
        /// 重新获取操盘建议
        /// </summary>
        /// <param name="id"></param>
        private void RerequestForecast(int id)
        {
            // Fetches the full forecast, renders its content into the control, then replaces
            // CurrentForecastItemViewModel, which also resets ForecastItemId to the fetched id.
            var action = new Action(() => 
            {
                try
                {
                    var forecastItem = DataApi.Forecast.ForecastManager.GetForecast(id);
                    CommentForecastControl.LoadHtml(forecastItem.Content);
                    CurrentForecastItemViewModel = new ForecastItemViewModel(forecastItem);
                }
                catch (Exception ex)
                {
                    // Failures are only logged; the previous HTML and view model stay in place.
                    var msg = "获取操盘建议时，发生错误："+ex.Message;
                    Log4net.Log4NetLogger.GetInstance.Logger.Error(msg);
                }

              });

			var viewModel = new ThreadableItemViewModel() { TaskAction = action };
			viewModel.Run();
		}

		/// <summary>
		/// Wraps content in a full HTML page with a dark body style and two script functions that
		/// report the body's scroll width and height; the content passes through UpdateHtmlContent
		/// first.
		/// </summary>
		private string GetHtml(string content)
		{
			var htmlContent = new System.Text.StringBuilder();
			htmlContent.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">");
			htmlContent.Append("<style>body{margin:0;padding:0;width:100%;background-color:#262626;color:#a5a5a5;}</style>");
			htmlContent.Append("<script> function execScript(){return document.body.scrollWidth;} function getHeight(){return document.body.scrollHeight;}</script>");
			htmlContent.Append("</head><body>");
			htmlContent.Append(UpdateHtmlContent(content));
			htmlContent.Append("</body></html>");
			return htmlContent.ToString();
		}

		private static string UpdateHtmlContent(string htmlContent)
		{
			if (string.IsNullOrEmpty(htmlContent))
			{
				return string.Empty;
			}

			var showMsg = new System.Text.StringBuilder();
			htmlContent = htmlContent.TrimEnd(new char[] { '\r', '\n' });
			// Matches markers like $ABC(600000)^, meaning a 2 to 6 character word name and a 2 to
			// 6 digit code between $ and ^.
			System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(htmlContent, @"\$(\w{2,6})\((\d{2,6})\)\^");
			var startIndex = 0;
			foreach (System.Text.RegularExpressions.Match match in matches)
			{
				// Copies the plain text between the previous marker and this one; for "up
				// $ABC(600000)^ today" this appends "up " and moves startIndex past the ^.
				var normalMsg = htmlContent.Substring(startIndex, match.Index - startIndex);
				showMsg.Append(normalMsg);
				startIndex = match.Index + match.Length;

				if (match.Groups.Count > 1)
				{
					var name = match.Groups[1].ToString();
					var code = match.Groups[2].ToString();
					var showText = name + "(" + code + ")";
					// The marker becomes a link whose href is stock: plus the code, shown as
					// name(code), e.g. <A href="stock:600000">ABC(600000)</A>.
					showMsg.Append("<A href=\"stock:" + code + "\">" + showText + "</A>");
				}
			}

			// Appends whatever follows the last marker, or the whole text when nothing matched.
			if ((htmlContent.Length - startIndex) > 0)
			{
				var normalMsg = htmlContent.Substring(startIndex);
				showMsg.Append(normalMsg);
			}

			return showMsg.ToString();
		}

		private void GoBack(object para)
        {
			// Broadcasts a navigation message with view type None; whoever registered for
			// ForecastNavigateMessage performs the actual navigation.
			Messenger.Default.Send<ForecastNavigateMessage>(new ForecastNavigateMessage(ForecastsViewType.None.ToString(), false,
				true));
        }

        private void OnReply(object para)
        {
            // The command parameter must be the comment being replied to; anything else does
            // nothing.
            ForecastComment fc = para as ForecastComment;
            if (fc == null)
            {
                return;
            }

            // Each reply carries both the comment's Id and PId, along with the current user and a
            // fixed source and reply type.
            var commentReply = new CommentReply()
            {
                UserId = DataHub.User.CurrentUser.GetInstance.UserId,
                CommentSource = CommentSource.操盘建议,
                ReplyType = ReplyType.回复评论,
                IdToBeReplied = fc.Id,
                PIdToBeReplied = fc.PId,
            };

            // The dialog is owned by the application's main window, and ShowDialog blocks until it
            // closes.
            replyCommentWindow=new ReplyCommentWindow(commentReply, fc.UserNickname)
            {
                Owner = System.Windows.Application.Current.MainWindow
            };

            replyCommentWindow.CommentRepliedHandler += OnCommentReplied;

            replyCommentWindow.ShowDialog();
        }

        /// <summary>
        /// 回复评论后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCommentReplied(object sender, Models.EventArg.GenericEventArgs<bool> e)
        {
            // Unsubscribing and clearing the field means each dialog triggers this once and no
            // longer holds a reference to the view model.
            if (replyCommentWindow != null)
            {
                replyCommentWindow.CommentRepliedHandler -= OnCommentReplied;
                replyCommentWindow = null;
            }

            // Only a successful reply (Data true) reloads, and it returns to page 1.
            if (e.Data)
            {
                UpdateCurrentListData(true);
            }
        }

        #region 分页相关

        private GridPaging CurrentGridPagingControl { get; set; }

        private int CurrentPageIndex { get; set; }

        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        public int PageIndex
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("PageIndex");
            }
        }

        /// <summary>
        /// Makes the paging control call ExecuteQuery whenever the user changes page, with the same
        /// page size used here.
        /// </summary>
        private void InitPaging()
        {
            CurrentGridPagingControl.PageSize = PageSize;
            CurrentGridPagingControl.ExecuteQueryFunc = ExecuteQuery;
        }
        
        /// <summary>
        /// 更新当前页面数据
        /// </summary>
        public void UpdateCurrentListData(bool isFirst=false)
        {
            // isFirst reloads page 1; otherwise it reloads the last page that loaded successfully,
            // which is 0 if nothing has loaded yet.
            int pageIndex = isFirst ? 1 : CurrentPageIndex;

            ExecuteQuery(pageIndex, PageSize);
        }

        /// <summary>
        /// 分页支持数据加载
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private bool ExecuteQuery(int pageIndex, int pageSize)
        {
            // Count and page are requested separately with the same parameters; CurrentPageIndex
            // changes only after both succeed.
            var action = new Action(() =>
            {
                try
                {
                    var commentCount = DataApi.Forecast.ForecastManager.GetForecastCommentCount(
                        new RequestForecastComments() {PageIndex = pageIndex,PageSize = pageSize,ForecastId = ForecastItemId});

                    CommentCount = commentCount;

                    var comments =
                        DataApi.Forecast.ForecastManager.GetForecastComments(new RequestForecastComments()
                        {PageIndex = pageIndex,PageSize = pageSize,ForecastId = ForecastItemId});
                    // Clearing and refilling keeps the collection at exactly one page.
                    ForecastComments.Clear();
                    ForecastComments.AddRange(comments);
                    CurrentPageIndex = pageIndex;
                    // Dispatcher.Invoke applies the paging totals on the paging control's thread
                    // and waits for it to finish.
                    CurrentGridPagingControl.Dispatcher.Invoke(new Action(()=>
                    {
                        CurrentGridPagingControl.TotalCount = commentCount;
                        CurrentGridPagingControl.PageIndex = pageIndex;
                    }));
                }
                catch (Exception ex)
                {
                    var msg = "获取操盘建议评论时，发生错误：" + ex.Message;
                    Log4net.Log4NetLogger.GetInstance.Logger.Error(msg);
                    // Errors are logged and shown; the list and page index keep their earlier
                    // values, while CommentCount may already hold the new count if only the page
                    // request failed.
                    MessageBox.Show(msg);
                }
            });

            var viewModel = new ThreadableItemViewModel() { TaskAction = action };
            viewModel.Run();

            // Returns true as soon as the action is handed to Run, not when data has arrived.
            return true;
        }
        #endregion
    }
}
