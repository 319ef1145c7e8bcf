using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Privovex.DataApi.Message;
using Privovex.Log4net;
using Privovex.Models.EventArg;
using Privovex.Models.Message;
using Privovex.Utilities.Common;

namespace Privovex.Controls.Others
{
    /// <summary>
    /// 回复评论窗口
    /// </summary>
    public class ReplyCommentWindow : Window
    {
        private readonly CommentReply reply;
        private readonly TextBox contentBox;
        private readonly Button replyButton;
        private bool isClosed;

        /// <summary>
        /// 回复成功后触发，参数为 true
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> CommentRepliedHandler;

        /// <summary>
        /// 构造回复窗口
        /// </summary>
        public ReplyCommentWindow(CommentReply reply, string nicknameToReply)
        {
            this.reply = reply;
            Title = "回复评论";
            Width = 420;
            Height = 260;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var root = new DockPanel { Margin = new Thickness(10) };
            var label = new TextBlock { Text = "回复 " + nicknameToReply + "：", Margin = new Thickness(0, 0, 0, 6) };
            DockPanel.SetDock(label, Dock.Top);
            root.Children.Add(label);

            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 8, 0, 0)
            };
            replyButton = new Button { Content = "回复", Width = 70 };
            replyButton.Click += OnReplyClick;
            var cancelButton = new Button { Content = "取消", Width = 70, Margin = new Thickness(8, 0, 0, 0), IsCancel = true };
            buttons.Children.Add(replyButton);
            buttons.Children.Add(cancelButton);
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);

            contentBox = new TextBox
            {
                AcceptsReturn = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            root.Children.Add(contentBox);
            Content = root;
        }

        /// <summary>
        /// 提交回复；失败时保留窗口和已输入内容
        /// </summary>
        private void OnReplyClick(object sender, RoutedEventArgs e)
        {
            var text = CommonFuntions.RemoveNewLine(contentBox.Text, true);
            if (string.IsNullOrEmpty(text))
            {
                MessageBox.Show(this, "回复内容不能为空。");
                return;
            }

            reply.Content = text;
            replyButton.IsEnabled = false;
            Task.Run(() =>
            {
                Exception error = null;
                try
                {
                    CommentMessageManager.ReplyComment(reply);
                }
                catch (Exception ex)
                {
                    error = ex;
                    Log4NetLogger.GetInstance.Logger.Error("回复评论时，发生错误：" + ex.Message);
                }
                Dispatcher.BeginInvoke(new Action(() => OnReplyFinished(error)));
            });
        }

        /// <summary>
        /// 回复结束后在界面线程处理结果
        /// </summary>
        private void OnReplyFinished(Exception error)
        {
            if (error != null)
            {
                replyButton.IsEnabled = true;
                if (!isClosed)
                {
                    MessageBox.Show(this, error.Message);
                }
                return;
            }

            var handler = CommentRepliedHandler;
            if (handler != null)
            {
                handler(this, new GenericEventArgs<bool>(true));
            }
            if (!isClosed)
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// 记录窗口已关闭（提交过程中可能被取消）
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            isClosed = true;
            base.OnClosed(e);
        }
    }
}
