using System;
using System.Windows;
using System.Windows.Input;
using Privovex.Authentication;
using Privovex.Client.ViewModels;
using Privovex.DataHub.User;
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
            viewModel.Dispose();
            base.OnClosed(e);
        }

        private void LogoutButton_OnClick(object sender, RoutedEventArgs e)
        {
            new Authenticate().Logout();
            ClientStartup.StopLinks();
            new LoginWindow().Show();
            Close();
        }
    }
}
