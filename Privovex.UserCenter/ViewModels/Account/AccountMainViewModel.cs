/*
 * Hosts the account-center pages behind one menu, creating each page's control and view model by
 * view name. The base class handles AccountNavigateMessage. OnNavigate first lets the base switch
 * views and then sets the menu and back-button flags from the resulting CurrentViewName. Init
 * fills the menu with four entries. The bank-card binding page has a view but no menu entry, so
 * only a navigation message reaches it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Privovex.Finance.ViewModels;
using Privovex.Finance.Views;
using Privovex.Models.Other;
using Privovex.UserCenter.Views.Account;
using Privovex.Utilities.Common;

namespace Privovex.UserCenter.ViewModels.Account
{
    /// <summary>
    ///     帐户中心主视图模型
    /// </summary>
    public class AccountMainViewModel : MainViewModelBase<AccountNavigateMessage>
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        public AccountMainViewModel()
        {
            Init();
        }

        /// <summary>
        ///     创建视图
        /// </summary>
        /// <param name="viewName"></param>
        protected override void CreateView(string viewName)
        {
            // Views are built by name; a name matching no case creates nothing. The 我的账户, 提现记录 and
            // 银行卡 pages get a null view model, so their controls must supply their own.
            switch (viewName)
            {
                case nameof(AccountViewType.我的账户):
                    SetupView(viewName, new MyAccountControl(), null);
                    break;
                case nameof(AccountViewType.提现):
                    SetupView(viewName, new WithdrawControl(), new WithdrawViewModel());
                    break;
                case nameof(AccountViewType.提现记录):
                    SetupView(viewName, new WithdrawRecordListControl(), null);
                    break;
                case nameof(AccountViewType.银行卡):
                    SetupView(viewName, new MyBankCardListControl(), null);
                    break;
                case nameof(AccountViewType.绑定银行卡):
                    SetupView(viewName, new BindingBankCardControl(),new BindingBankCardViewModel());
                    break;
            }
        }

        /// <summary>
        ///     导航到
        /// </summary>
        /// <param name="message"></param>
        protected override void OnNavigate(AccountNavigateMessage message)
        {
            base.OnNavigate(message);
            // The name is compared as a string, so only the bank-card binding page hides the menu.
            // Navigating there gives IsShowViewMenu false and IsShowBack true; any other page
            // gives the reverse.
            IsShowViewMenu = CurrentViewName != WithdrawViewType.绑定银行卡.ToString();
            IsShowBack = !IsShowViewMenu;
        }

        private void Init()
        {
            MenuItems = new ObservableCollection<MainMenuItem>
            {
                new MainMenuItem { Title = AccountViewType.我的账户.ToString() },
                new MainMenuItem { Title = AccountViewType.提现.ToString() }, 
                new MainMenuItem { Title = AccountViewType.提现记录.ToString() },
                new MainMenuItem { Title = AccountViewType.银行卡.ToString() }
            };
        }
    }
}
