using System.Windows;
using Privovex.Authentication;
using Privovex.Message.Others;
using Privovex.Models.EventArg;

namespace Privovex.Client.Views
{
    /// <summary>
    /// 登录；按保存的设置记住账户、密码并自动登录
    /// </summary>
    public partial class LoginControl
    {
        private readonly Authenticate authenticate = new Authenticate();
        private readonly ManageUserInfo userInfo = new ManageUserInfo();
        private bool isFirstShown = true;
        // 自动登录只在程序启动时进行：注销后只填入保存的账户和密码
        private static bool autoLoginDone;

        public LoginControl()
        {
            InitializeComponent();
            ViewType = NavigateViewType.登录;
        }

        /// <summary>
        /// data 为账户名时（注册或找回密码之后）填入账户
        /// </summary>
        public override void Init(object data)
        {
            var account = data as string;
            if (account != null)
            {
                AccountBox.Text = account;
                PasswordBox.Clear();
                return;
            }

            if (!isFirstShown)
            {
                return;
            }

            isFirstShown = false;
            var setup = userInfo.GetUserSetup();
            var saved = userInfo.GetUserInfo();
            RememberPasswordBox.IsChecked = setup.Item1 == bool.TrueString;
            AutoLoginBox.IsChecked = setup.Item2 == bool.TrueString;
            AccountBox.Text = saved.Item1;
            if (RememberPasswordBox.IsChecked == true)
            {
                PasswordBox.Password = saved.Item2;
            }

            if (AutoLoginBox.IsChecked == true && !string.IsNullOrEmpty(PasswordBox.Password) && !autoLoginDone)
            {
                autoLoginDone = true;
                Dispatcher.BeginInvoke(new System.Action(Login));
            }
        }

        private void LoginButton_OnClick(object sender, RoutedEventArgs e)
        {
            Login();
        }

        private void Login()
        {
            var account = AccountBox.Text.Trim();
            var password = PasswordBox.Password;
            if (account.Length == 0 || password.Length == 0)
            {
                ErrorText.Text = "请输入账户和密码。";
                return;
            }

            var rememberPassword = RememberPasswordBox.IsChecked;
            var autoLogin = AutoLoginBox.IsChecked;
            LoginButton.IsEnabled = false;
            ErrorText.Text = "正在登录…";
            // 私信在登录后即到达：会话列表须在界面线程上建立
            MessageManager.GetInstance.Clear();
            UiTask.Run(() =>
            {
                authenticate.Login(account, password);
                ClientStartup.LoadUserData();
                ClientStartup.StartLinks();
            }, error =>
            {
                LoginButton.IsEnabled = true;
                if (error != null)
                {
                    ErrorText.Text = error.Message;
                    return;
                }

                ErrorText.Text = "";
                userInfo.SaveUserSetup(rememberPassword, autoLogin);
                userInfo.SaveUserInfo(account, rememberPassword == true ? password : "");
                // 对话框的 Owner 与 DPI 换算取 Application.Current.MainWindow
                Application.Current.MainWindow = new MainWindow();
                Application.Current.MainWindow.Show();
                Window.GetWindow(this).Close();
            });
        }

        private void RegisterButton_OnClick(object sender, RoutedEventArgs e)
        {
            OnNavigate(new GenericEventArgs<NavigateViewType, object>(NavigateViewType.注册));
        }

        private void FindPasswordButton_OnClick(object sender, RoutedEventArgs e)
        {
            OnNavigate(new GenericEventArgs<NavigateViewType, object>(NavigateViewType.找回密码, AccountBox.Text.Trim()));
        }
    }
}
