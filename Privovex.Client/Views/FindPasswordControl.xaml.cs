/*
 * Password recovery page. One button requests a verification code for the entered mobile number,
 * and the other submits the account, new password and code. Both calls run off the UI thread
 * through UiTask and report back into ErrorText. Each button stays disabled while its call runs,
 * and a successful reset navigates to login with the account filled in.
 */
using System.Windows;
using Privovex.Authentication;
using Privovex.Models.EventArg;
using Privovex.Utilities;

namespace Privovex.Client.Views
{
    /// <summary>
    /// 找回密码：申请验证码，以验证码设置新密码
    /// </summary>
    public partial class FindPasswordControl
    {
        private readonly Authenticate authenticate = new Authenticate();

        public FindPasswordControl()
        {
            InitializeComponent();
            ViewType = NavigateViewType.找回密码;
        }

        /// <summary>
        /// Fills in the account from the navigation data; data that is not a string leaves the box
        /// empty.
        /// </summary>
        public override void Init(object data)
        {
            AccountBox.Text = data as string ?? "";
        }

        private void CodeButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Trimmed and captured here, so the background call uses the value from the time of
            // the click.
            var account = AccountBox.Text.Trim();
            if (account.Length == 0)
            {
                ErrorText.Text = "请输入手机号。";
                return;
            }

            CodeButton.IsEnabled = false;
            UiTask.Run(() => authenticate.RequestIdentificationCode(account, VerifyType.VerifyType_Mobile), error =>
            {
                CodeButton.IsEnabled = true;
                // Both the success notice and the error message are shown in ErrorText.
                ErrorText.Text = error == null ? "验证码已发送。" : error.Message;
            });
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            var account = AccountBox.Text.Trim();
            // The password is not trimmed, so its spaces are kept and a whitespace-only password
            // passes the check.
            var password = PasswordBox.Password;
            var code = CodeBox.Text.Trim();
            if (account.Length == 0 || password.Length == 0 || code.Length == 0)
            {
                ErrorText.Text = "请填写全部内容。";
                return;
            }

            OkButton.IsEnabled = false;
            UiTask.Run(() => authenticate.FindPassword(account, password, code), error =>
            {
                OkButton.IsEnabled = true;
                if (error != null)
                {
                    ErrorText.Text = error.Message;
                    return;
                }

                // The trimmed account is passed to the login page as its data.
                OnNavigate(new GenericEventArgs<NavigateViewType, object>(NavigateViewType.登录, account));
            });
        }

        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Going back passes no account to the login page.
            OnNavigate(new GenericEventArgs<NavigateViewType, object>(NavigateViewType.登录));
        }
    }
}
