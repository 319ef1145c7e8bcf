/*
 * Checks the password entries locally, then asks the server to change the current user's password,
 * and shows every outcome in a message box, returning true only when the server call does not
 * throw.
 */
using System;
using System.Windows;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.Interfaces;
using Privovex.Models.User;
using Privovex.Utilities.Common;

namespace Privovex.UserCenter.ViewModels.UserProfile
{
    /// <summary>
    ///     用户密码改变实视图模型
    /// </summary>
    class UserPasswordViewModel : ViewModelBase, IView
    {
        /// <summary>
        ///     激活
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
        }

        /// <summary>
        ///     修改密码：原密码由服务器校验，被拒绝时显示服务器给出的原因
        /// </summary>
        /// <returns>修改成功返回 true</returns>
        public bool ModifyPassword(string oldPassword, string newPassword, string confirmPassword)
        {
            // The confirmation needs no empty check here: newPassword is already non-empty, so a
            // null or empty confirmation fails the match below.
            if (string.IsNullOrEmpty(oldPassword) || string.IsNullOrEmpty(newPassword))
            {
                MessageBox.Show("原密码和新密码不能为空。");
                return false;
            }
            // String equality is ordinal; confirmPassword is only compared and never sent.
            if (newPassword != confirmPassword)
            {
                MessageBox.Show("两次输入的新密码不一致。");
                return false;
            }
            try
            {
                // 原密码由服务器校验，被拒绝时抛出带原因的异常
                UserInfoManager.UpdateUserPassword(new RequestChangingPassword
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    OldPassword = oldPassword,
                    NewPassword = newPassword
                });
            }
            catch (Exception ex)
            {
                var msg = "修改密码时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(msg);
                MessageBox.Show(msg);
                // Returning here keeps the success message below from showing after a failure.
                return false;
            }
            MessageBox.Show("密码修改成功");
            return true;
        }
    }
}
