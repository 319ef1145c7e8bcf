/*
 * Code-behind for the withdrawal-record list; it builds WithdrawRecordListViewModel around the
 * GridPagingBar in its XAML, so that bar drives paging.
 */
using Privovex.Finance.ViewModels;
using Privovex.Utilities.Others;

namespace Privovex.Finance.Views
{
    public partial class WithdrawRecordListControl : NavigateControlBase
    {
        public WithdrawRecordListControl()
        {
            InitializeComponent();
            DataContext = new WithdrawRecordListViewModel(GridPagingBar);
        }
    }
}
