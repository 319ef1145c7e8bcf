/*
 * Hosts the comment page for one forecast: it renders the forecast HTML, holds the comment input
 * box and submits new comments. The constructor creates the CommentForecastViewModel around the
 * paging bar and hands it this control, so the view model can call LoadHtml when a forecast
 * arrives. Stock markers in the forecast text become stock: links, and clicking one navigates to
 * the market view for that code. Submitting posts the comment, then clears the box and reloads the
 * first comment page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.Models.Forecast;
using Privovex.Utilities.Others;
using System.Text.RegularExpressions;
using ForecastComment = Privovex.Models.Forecast.ForecastComment;

namespace Privovex.Forecast.Views
{
    public partial class CommentForecastControl : NavigateControlBase
    {
        /// <summary>
        /// Holds the last page built by LoadHtml; the queued UI update reads it when it runs, so
        /// the newest page is the one shown.
        /// </summary>
        private string htmlContent = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentForecastControl"/> class.
        /// </summary>
        public CommentForecastControl()
        {
            InitializeComponent();

            // The back-reference must be set here, before activation, because RerequestForecast
            // renders through it.
            CurrentCommentForecastViewModel = new ViewModels.CommentForecastViewModel(GridPaging){CommentForecastControl = this};
            DataContext = CurrentCommentForecastViewModel;

            this.HtmlPanel.LinkClicked += HtmlPanelOnLinkClicked;
        }

        private ViewModels.CommentForecastViewModel CurrentCommentForecastViewModel { get; set; }

        private string CommentContent
        {
            get
            {
                var textRange = new TextRange(CommentBox.Document.ContentStart, CommentBox.Document.ContentEnd);
                // Emptiness is judged on the text with newlines removed: if that is empty, the
                // empty string is returned, so a box holding only line breaks counts as empty;
                // otherwise the raw text, line breaks included, is returned.
                var result = Utilities.Common.CommonFuntions.RemoveNewLine(textRange.Text, true);
                if (string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return textRange.Text;
            }
            set
            {
                var contentValue = value;

                // Each line of the value becomes one paragraph; null or empty produces an empty
                // document, which is how the box is cleared.
                FlowDocument mcFlowDoc = new FlowDocument();
                if (contentValue != null)
                {
                    using (StringReader stringReader = new StringReader(contentValue))
                    {
                        string line;
                        while ((line = stringReader.ReadLine()) != null)
                        {
                            Paragraph p = new Paragraph(new Run(line));
                            mcFlowDoc.Blocks.Add(p);
                        }
                    }
                }

                CommentBox.Document = mcFlowDoc;
            }
        }

        private void HtmlPanelOnLinkClicked(object sender, Controls.Others.HtmlRender.HtmlRenderer.WPF.RoutedEvenArgs<Controls.Others.HtmlRender.HtmlRenderer.Core.Entities.HtmlLinkClickedEventArgs> args)
        {
            // Only stock: links navigate, and removing the six-character prefix turns stock:600000
            // into 600000; every link, stock or not, is marked handled.
            if (args.Data.Link.StartsWith("stock:"))
            {
                Services.MarketService.OnNavigateToMarket(args.Data.Link.Remove(0,6));
            }
            args.Data.Handled = true;
        }

        private void CommentBrowserOnDocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs webBrowserDocumentCompletedEventArgs)
        {
        }

        public void LoadHtml(string html)
        {
            var htmlContent = new StringBuilder();
            htmlContent.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">");
            // Wraps the converted text in a full page with the dark body style.
            htmlContent.Append("<style>body{margin:0;scroll:no;padding:0;width:100%;height:100%;font-family:宋体;background-color:#262626;color:#a5a5a5;overflow:visible;display:block;}</style></head><body>");
            htmlContent.Append(UpdateHtmlContent(html));
            htmlContent.Append("</body></html>");

            this.htmlContent = htmlContent.ToString();

            // BeginInvoke queues the HtmlPanel update on the control's dispatcher, since LoadHtml
            // is called from the forecast fetch action.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                this.HtmlPanel.Text = this.htmlContent;
            }));
        }

        /// <summary>
        /// 解析给定HTML
        /// $沪市指数(000001)^六合彩最新开奖结果为冠亚军和19点、龙虎1比X
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        private static string UpdateHtmlContent(string htmlContent)
        {
            // Same marker-to-link conversion as the view model's copy: each $name(code)^ becomes a
            // stock: link and all other text passes through unchanged.
            if (string.IsNullOrEmpty(htmlContent))
            {
                return string.Empty;
            }

            var showMsg = new StringBuilder();
            // Trailing CR and LF are removed before matching, so the match indexes below refer to
            // the trimmed text.
            htmlContent=htmlContent.TrimEnd(new char[]{'\r','\n'});
            MatchCollection matches = Regex.Matches(htmlContent, @"\$(\w{2,6})\((\d{2,6})\)\^");
            var startIndex = 0;
            foreach (Match match in matches)
            {
                var normalMsg = htmlContent.Substring(startIndex, match.Index - startIndex);
                showMsg.Append(normalMsg);
                startIndex = match.Index + match.Length;

                if (match.Groups.Count > 1)
                {
                    var name = match.Groups[1].ToString();
                    var code = match.Groups[2].ToString();
                    var showText = name + "(" + code + ")";
                    showMsg.Append("<A href=\"stock:" + code + "\">" + showText + "</A>");
                }
            }

            if ((htmlContent.Length - startIndex) > 0)
            {
                var normalMsg = htmlContent.Substring(startIndex);
                showMsg.Append(normalMsg);
            }

            return showMsg.ToString();
        }

        private void SubmitCommentButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Read here, before the action is queued, so the action works on a plain string and
            // never touches CommentBox.
            var content = CommentContent;
            if (string.IsNullOrEmpty(content))
            {
                MessageBox.Show("请输入有效的评论内容。");
                return;
            }

            var submitCommentAction = new Action(() =>
            {
                try
                {
                    // Relies on the view model already holding a loaded forecast, since its Id is
                    // read when the action runs.
                    DataApi.Forecast.ForecastManager.CommentForecast(new SubmittedForecastComment()
                    {
                        Id = CurrentCommentForecastViewModel.CurrentForecastItemViewModel.Id,
                        UserId = DataHub.User.CurrentUser.GetInstance.UserId,
                        Content = content
                    });
                    // Runs only after CommentForecast returns without throwing; on failure the
                    // typed text stays in the box.
                    FollowingOperation();
                }
                catch (Exception exception)
                {
                    var msg = "评论操盘建议时，发生错误：" + exception.Message;
                    Log4net.Log4NetLogger.GetInstance.Logger.Error(msg);
                    MessageBox.Show(msg);
                }             
            });

            var viewModel = new ThreadableItemViewModel() { TaskAction = submitCommentAction };
            viewModel.Run();
        }

        private void FollowingOperation()
        {
            // Queued on the dispatcher so the box can be cleared from the action; the list then
            // reloads at page 1 to show the new comment.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                CommentContent = string.Empty;
                CurrentCommentForecastViewModel.UpdateCurrentListData(true);
            }));
        }
    }
}
