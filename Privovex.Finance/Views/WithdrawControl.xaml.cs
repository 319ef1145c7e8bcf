/*
 * Code-behind for the withdrawal view; it only loads the layout defined in XAML.
 */
using Privovex.Utilities.Others;

namespace Privovex.Finance.Views
{
    public partial class WithdrawControl : NavigateControlBase
    {
        public WithdrawControl()
        {
            InitializeComponent();
        }
    }
}
