/*
 * Checks whether the user, or for the room check either the room or the user, has complete info
 * before something starts. When the info is incomplete, it asks with an OK/Cancel dialog. On OK it
 * broadcasts a DashboardViewNavigateMessage through the MvvmLight default messenger, so the
 * dashboard switches to the 我的账户 view.
 */
using GalaSoft.MvvmLight.Messaging;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.User;
using Privovex.Models;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using System;
using System.Windows;

namespace Privovex.UserCenter.Others
{
    /// <summary>
    ///     资格辅助
    /// </summary>
    public class QualificationHelper
    {
        /// <summary>
        ///     是否具有用户开播资格
        /// </summary>
        public static bool QualificateUserInfo()
        {
            if (CurrentUser.GetInstance.HasCompleteInfo())
            {
                return true;
            }

            // Returns false unless the info is complete; accepting also sends the navigation
            // message to 我的账户, where the avatar is set.
            var confirmed = ConfirmDialog.OkCancel("开始前必须设置头像，确定后将导航到信息设置页面。" + Environment.NewLine + "确定现在跳转吗?", MessageBoxImage.Question);
            
            if (!confirmed)
            {
                return false;
            }

            // The target view is passed as the enum member's name string, so the receiver must
            // match views by that name; the state argument is null.
            Messenger.Default.Send(new DashboardViewNavigateMessage(Models.GlobalDefines.DashboardViewType.我的账户.ToString(), null));
            return false;
        }

        /// <summary>
        ///     是否具有房间开播资格
        /// </summary>
        public static bool QualificateRoomInfo()
        {
            // Complete room info or complete user info is enough to pass. The user check is
            // reached only when the room info is incomplete.
            if (CurrentRoomInfo.GetInstance.HasCompleteInfo() || CurrentUser.GetInstance.HasCompleteInfo())
            {
                return true;
            }

            var confirmed = ConfirmDialog.OkCancel("开始前必须设置头像，确定后将导航到信息设置页面。" + Environment.NewLine + "确定现在跳转吗?", MessageBoxImage.Question);

            if (!confirmed)
            {
                return false;
            }

            Messenger.Default.Send(new DashboardViewNavigateMessage(Models.GlobalDefines.DashboardViewType.我的账户.ToString(), null));

            return false;
        }
    }
}
