/*
 * Account view code-behind. After InitializeComponent creates GridPagingBar, it is handed to a new
 * MyAccountViewModel set as DataContext.
 */
using Privovex.UserCenter.ViewModels.Account;
using Privovex.Utilities.Others;

namespace Privovex.UserCenter.Views.Account
{
    public partial class MyAccountControl : NavigateControlBase
    {
        public MyAccountControl()
        {
            InitializeComponent();
            DataContext = new MyAccountViewModel(GridPagingBar);
        }
    }
}
