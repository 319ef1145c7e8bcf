/*
 * Builds the user-profile area: two menu entries, and the matching views created up front in the
 * constructor. Menu titles and view names both come from UserProfileViewType.ToString(), so they
 * line up. Init must run before SetupView, because it replaces MenuItems.
 */
using System.Collections.ObjectModel;
using Privovex.Models.Other;
using Privovex.UserCenter.Others;
using Privovex.UserCenter.Views.UserProfile;
using Privovex.Utilities.Common;

namespace Privovex.UserCenter.ViewModels.UserProfile
{
    /// <summary>
    ///     用户配置文件主实视图模型
    /// </summary>
    public class UserProfileMainViewModel : MainViewModelBase<UserProfileNavigateMessage>
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        public UserProfileMainViewModel()
        {
            Init();
            SetupView(UserProfileViewType.个人资料.ToString(), new UserProfileControl(), new UserProfileViewModel());
            SetupView(UserProfileViewType.密码修改.ToString(), new UserPasswordControl(), new UserPasswordViewModel());
        }

        private void Init()
        {
            MenuItems = new ObservableCollection<MainMenuItem>
            {
                new MainMenuItem { Title = UserProfileViewType.个人资料.ToString() },
                new MainMenuItem { Title = UserProfileViewType.密码修改.ToString() }
            };
        }
    }
}
