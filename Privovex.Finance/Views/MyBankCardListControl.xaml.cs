/*
 * Code-behind for the bank-card list; it builds MyBankCardListViewModel around the GridPagingBar
 * defined in its XAML, so that bar drives paging.
 */
using Privovex.Finance.ViewModels;
using Privovex.Utilities.Others;

namespace Privovex.Finance.Views
{
    public partial class MyBankCardListControl : NavigateControlBase
    {
        public MyBankCardListControl()
        {
            InitializeComponent();
            DataContext = new MyBankCardListViewModel(GridPagingBar);
        }
    }
}
