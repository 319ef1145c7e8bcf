/*
 * Password form code-behind. DataContext is not set here, so the host must supply it, and the
 * click handler is the only path from the password boxes to the view model.
 */
using System.Windows;
using Privovex.UserCenter.ViewModels.UserProfile;
using Privovex.Utilities.Others;

namespace Privovex.UserCenter.Views.UserProfile
{
    public partial class UserPasswordControl : NavigateControlBase
    {
        public UserPasswordControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     密码框不能绑定，由此把输入交给视图模型；修改成功后清空
        /// </summary>
        private void ModifyPasswordButton_OnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as UserPasswordViewModel;
            // Nothing happens if DataContext is not a UserPasswordViewModel. When ModifyPassword
            // returns false the boxes keep their text so the user can correct it.
            if (viewModel != null && viewModel.ModifyPassword(OldPasswordBox.Password, NewPasswordBox.Password, ConfirmPasswordBox.Password))
            {
                OldPasswordBox.Clear();
                NewPasswordBox.Clear();
                ConfirmPasswordBox.Clear();
            }
        }
    }
}
