using System;
using System.Windows;
using System.Windows.Input;
using Privovex.Authentication;
using Privovex.Client.ViewModels;
using Privovex.Dashboard.Views;
using GalaSoft.MvvmLight.Messaging;
using Privovex.DataHub.User;
using Privovex.Message.Others;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.Services;

namespace Privovex.Client.Views
{
    /// <summary>
    /// 主窗口：左侧主菜单，右侧为主导航消息切换的模块界面
    /// </summary>
    public partial class MainWindow
    {
        private readonly MainWindowViewModel viewModel = new MainWindowViewModel();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = viewModel;
            var user = CurrentUser.GetInstance.User;
            UserText.Text = user == null ? "" : user.Nickname;
            MarketService.NavigateToStockInfoView = code => Messenger.Default.Send(new MainViewNavigateMessage(MainWindowViewModel.MarketView, code));
            ClientStartup.MarketConnected += OnMarketConnected;
            MessageManager.GetInstance.ChangeUnreadMessageAmountHandler += OnUnreadMessageChanged;
            OnUnreadMessageChanged(this, null);
            Messenger.Default.Register<MainNoticeNavigateMessage>(this, OnMainNotice);
            MenuHost.Content = new LeftNavigationMenuControl { DataContext = viewModel.Menu };
            Messenger.Default.Send(new DashboardViewNavigateMessage(DashboardViewType.个人账户.ToString(), null));
        }

        /// <summary>
        /// 被禁言的通知（未在直播间里时收到）
        /// </summary>
        private void OnMainNotice(MainNoticeNavigateMessage message)
        {
            if (message.TargetView == "ForbiddenNotice")
            {
                Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(this, "您已被禁言。")));
            }
        }

        /// <summary>
        /// 行情服务器重新连上后，当前视图重新请求数据
        /// </summary>
        private void OnMarketConnected(object sender, GenericEventArgs<bool> e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var view = viewModel.CurrentView as IUpdateCurrentView;
                if (view != null)
                {
                    view.UpdateAllData(null);
                }
            }));
        }

        private void ViewButton_OnClick(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send(new MainViewNavigateMessage((string)((FrameworkElement)sender).Tag, null));
        }

        /// <summary>
        /// 未读私信数
        /// </summary>
        private void OnUnreadMessageChanged(object sender, GenericEventArgs<int> e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var unread = MessageManager.GetInstance.UnreadMessageAmount;
                MessageButton.Content = unread > 0 ? "消息(" + unread + ")" : "消息";
            }));
        }

        /// <summary>
        /// 没有文本框获得焦点时，键入的文字交给注册的输入控件
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            KeyboardAutoFocusService.Input(e.Text);
        }

        protected override void OnClosed(EventArgs e)
        {
            ClientStartup.MarketConnected -= OnMarketConnected;
            MessageManager.GetInstance.ChangeUnreadMessageAmountHandler -= OnUnreadMessageChanged;
            Messenger.Default.Unregister(this);
            viewModel.Dispose();
            viewModel.Menu.Dispose();
            base.OnClosed(e);
        }

        private void LogoutButton_OnClick(object sender, RoutedEventArgs e)
        {
            new Authenticate().Logout();
            ClientStartup.StopLinks();
            MessageManager.GetInstance.Clear();
            Application.Current.MainWindow = new LoginWindow();
            Application.Current.MainWindow.Show();
            Close();
        }
    }
}
