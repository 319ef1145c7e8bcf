/*
 * Code-behind for the forecast publishing editor. The user enters a title and rich-text content,
 * can insert stock tags picked from an auto-complete list, and then submits. On submit the editor
 * HTML is first rewritten on the UI thread: image placeholders and local image keys become
 * uploaded image tags, and the result is URL-encoded. Publishing then runs on a background task,
 * with stock codes pulled from the text. After a successful publish the editor is cleared through
 * the dispatcher and a ForecastNavigateMessage is sent. CanLeave guards navigation away while a
 * title or content is present.
 */
using System;
using Privovex.DataHub.General;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

using Privovex.Controls.RichTextBox.RichTextEditor.Controls;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels;
using Privovex.DataApi.Forecast;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Forecast;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using Privovex.Utilities.Others;

using GalaSoft.MvvmLight.Messaging;
using Privovex.Forecast.Others;
using Privovex.Forecast.ViewModels;

namespace Privovex.Forecast.Views
{
    /// <summary>
    /// PublishForecastControl.xaml 的交互逻辑
    /// </summary>
    public partial class PublishForecastControl : NavigateControlBase
    {
        /// <summary>
        /// Matches a stock tag: '$', 2 to 6 word characters, then 2 to 6 digits in parentheses,
        /// then '^'. Group 1 is the name and group 2 is the code that gets published.
        /// </summary>
        public const string SearchRegExp = @"\$(\w{2,6})\((\d{2,6})\)\^";

        /// <summary>
        /// Entries offered for stock insertion. The constructor replaces the default with
        /// GlobalData.AutoCompleteEntryList.
        /// </summary>
        public static readonly DependencyProperty ContentAssistSourceProperty =
            DependencyProperty.Register("ContentAssistSource", typeof(List<AutoCompleteEntry>),
            typeof(PublishForecastControl), new UIPropertyMetadata(new List<AutoCompleteEntry>()));

        public PublishForecastControl(bool needBack = true)
        {
            DisplayName = ForecastViewType.发布操盘建议.ToString();
            InitializeComponent();
            // InitializeComponent must run first, so the named controls exist before the source is
            // set and the editor is focused.
            ContentAssistSource = GlobalData.AutoCompleteEntryList;
            
            HtmlEditorControl.Focus();
        }

        /// <summary>
        /// 插入选中股票的标记，如“$示例银行(600001)^”
        /// </summary>
        private void InsertStockButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Nothing is inserted when no entry is selected.
            var entry = StockComboBox.SelectedItem as AutoCompleteEntry;
            if (entry != null)
            {
                HtmlEditorControl.InsertText(entry.DisplayName());
            }
        }

        public List<AutoCompleteEntry> ContentAssistSource
        {
            get { return (List<AutoCompleteEntry>)GetValue(ContentAssistSourceProperty); }
            set { SetValue(ContentAssistSourceProperty, value); }
        }

        private void SummitForecastButton_OnClick(object sender, RoutedEventArgs e)
        {
            // 标题
            var title = ForecastTitleTextBox.Text;
            // 内容
            var content = HtmlEditorControl.Text;

            // Only empty content is refused. An empty title is allowed through.
            if (string.IsNullOrEmpty(content))
            {
                MessageBox.Show("操盘建议的内容不能为空。");
                return;
            }

            // 替换地址为网络地址
            var toBePublished = UpdateHtml(content);

            // 启动线程
            Action taskAction = () =>
                    {
                        try
                        {
                            // 查找股票代码 $股票名称(股票代码)^ 格式
                            var matches = Regex.Matches(content, SearchRegExp);
                            // Stock codes come from the unmodified editor text, not the rewritten
                            // HTML. Two tags with codes 600001 and 600002 publish Stocks as
                            // "600001,600002".
                            var stocks = matches.Cast<Match>().Where(match => match.Groups.Count > 1)
                                .Select(match => match.Groups[2].ToString()).ToList();

                            // 显示在控件中的时候，是原始字符
                            toBePublished.UserId = CurrentUser.GetInstance.UserId;
                            toBePublished.Title = title;
                            toBePublished.Stocks = string.Join(",", stocks);

                            ForecastManager.PublishForecast(toBePublished);
                            // The task runs off the UI thread, so clearing the title and editor is
                            // queued on the dispatcher instead of done here.
                            Dispatcher.BeginInvoke(new Action(ClearContent), null);

                            MessageBox.Show("操盘建议发布成功。");
                            // The message targets the my-forecasts view name, with false as its
                            // state and isBack set to true.
                            Messenger.Default.Send(new ForecastNavigateMessage(ForecastsViewType.我的操盘建议.ToString(), false, true));
                        }
                        catch (Exception ex)
                        {
                            // Any failure during publishing is logged and shown, and the editor
                            // content is kept.
                            var msg = "发布操盘建议时，发生错误：" + ex.Message;
                            Log4NetLogger.GetInstance.Logger.Error(msg);
                            MessageBox.Show(msg);
                        }
                    };

            var taskSummit = new ThreadableItemViewModel { TaskAction = taskAction };

            taskSummit.Run();
        }

        /// <summary>
        /// Each ImageHtmlDic key is replaced by its mapped HTML, then the wrapping div tags are
        /// trimmed. Every LocalImageDic key still present that has uploaded data is swapped for its
        /// uploaded tag and listed in ImageData. Local images without uploaded data stay in the
        /// HTML unchanged and are not listed.
        /// </summary>
        private PublishedForecast UpdateHtml(string html)
        {
            // 替换文字编码
            var dic = HtmlEditorControl.ImageHtmlDic;
            if (dic != null)
            {
                html = dic.Keys.Aggregate(html,
                    (current, tag) => current.Replace(tag, dic[tag]));
            }

            // 去除多余的标识
            html = html.TrimString("<div>", "</div>");

            var list = HtmlEditorControl.LocalImageDic.Keys;
            var imageDicData = new List<UploadedImageData>();

            foreach (var key in list)
            {
                // 如果存在本地图片，则替换为上载好的图片
                if (!html.Contains(key)) continue;

                var imageData = HtmlEditorControl.LocalImageDic[key];
                if (imageData.UploadedImageData != null)
                {
                    imageDicData.Add(imageData.UploadedImageData);
                    // 替换之前，先保存一份
                    html = html.Replace(key, imageData.UploadedImageData.Tag);
                }
            }

            return new PublishedForecast
                       {
                           Content = ImageHelper.GetUrlEncodeString(html), // 需要将HTML先编码，服务器端过滤
                           ImageData = imageDicData
                       };
        }

        /// <summary>
        /// 是否强制离开
        /// </summary>
        /// <remarks></remarks>
        public bool CanLeave()
        {
            // 标题
            var title = ForecastTitleTextBox.Text;
            // 内容
            var content = CommonFuntions.RemoveNewLine(HtmlEditorControl.OriginalText,true);

            // Returns true at once when the title and the newline-stripped content are both empty.
            // Otherwise only OK in the confirmation dialog allows leaving.
            if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(content))
            {
                var result = MessageBox.Show("您有正在编辑的操盘建议，离开将丢失所有输入的内容。确定要如此吗?", "星桥", MessageBoxButton.OKCancel,
                                             MessageBoxImage.Question, MessageBoxResult.OK);
                if (result != MessageBoxResult.OK)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs on the UI thread, queued by the publish task after a successful publish.
        /// </summary>
        private void ClearContent()
        {
            ForecastTitleTextBox.Text = string.Empty;
            HtmlEditorControl.ClearContent();
        }
    }
}
