/*
 * Code-behind for the bank-card binding view; it only loads the layout defined in XAML.
 */
using Privovex.Utilities.Others;

namespace Privovex.Finance.Views
{
    public partial class BindingBankCardControl : NavigateControlBase
    {
        public BindingBankCardControl()
        {
            InitializeComponent();
        }
    }
}
