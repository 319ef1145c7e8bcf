using System.Windows;
using Privovex.Authentication;
using Privovex.Models.EventArg;
using Privovex.Utilities;

namespace Privovex.Client.Views
{
    /// <summary>
    /// 注册：检查账户可用后申请验证码，再提交注册
    /// </summary>
    public partial class RegisterControl
    {
        private readonly Authenticate authenticate = new Authenticate();

        public RegisterControl()
        {
            InitializeComponent();
            ViewType = NavigateViewType.注册;
        }

        private void CodeButton_OnClick(object sender, RoutedEventArgs e)
        {
            var account = AccountBox.Text.Trim();
            if (account.Length == 0)
            {
                ErrorText.Text = "请输入手机号。";
                return;
            }

            CodeButton.IsEnabled = false;
            UiTask.Run(() =>
            {
                authenticate.ValidateUser(account, VerifyType.VerifyType_Mobile);
                authenticate.RequestIdentificationCode(account, VerifyType.VerifyType_Mobile);
            }, error =>
            {
                CodeButton.IsEnabled = true;
                ErrorText.Text = error == null ? "验证码已发送。" : error.Message;
            });
        }

        private void RegisterButton_OnClick(object sender, RoutedEventArgs e)
        {
            var account = AccountBox.Text.Trim();
            var nickname = NicknameBox.Text.Trim();
            var password = PasswordBox.Password;
            var code = CodeBox.Text.Trim();
            if (account.Length == 0 || nickname.Length == 0 || password.Length == 0 || code.Length == 0)
            {
                ErrorText.Text = "请填写全部内容。";
                return;
            }

            RegisterButton.IsEnabled = false;
            UiTask.Run(() => authenticate.Register(account, nickname, password, code), error =>
            {
                RegisterButton.IsEnabled = true;
                if (error != null)
                {
                    ErrorText.Text = error.Message;
                    return;
                }

                OnNavigate(new GenericEventArgs<NavigateViewType, object>(NavigateViewType.登录, account));
            });
        }

        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            OnNavigate(new GenericEventArgs<NavigateViewType, object>(NavigateViewType.登录));
        }
    }
}
