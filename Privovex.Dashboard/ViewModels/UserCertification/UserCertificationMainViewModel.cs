/*
 * Sets up the certification section with one menu item, 投顾认证, and registers its view in the
 * constructor, pairing a UserCertificationControl with a new UserCertificationViewModel.
 */
using System.Collections.ObjectModel;
using Privovex.Dashboard.Others;
using Privovex.Dashboard.Views.UserCertification;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.UserCertification
{
    internal class UserCertificationMainViewModel:MainViewModelBase<UserCertificationNavigateMessage>
    {
        public UserCertificationMainViewModel()
        {
            Init();

            // Init runs first so the menu item already exists when the view is registered.
            SetupView(UserCertificationViewType.投顾认证.ToString(), new UserCertificationControl(), new Dashboard.ViewModels.UserCertification.UserCertificationViewModel());
        }

        private void Init()
        {
            MenuItems = new ObservableCollection<MainMenuItem>
				{
					new MainMenuItem {Title = UserCertificationViewType.投顾认证.ToString()}
				};
        }
    }
}
