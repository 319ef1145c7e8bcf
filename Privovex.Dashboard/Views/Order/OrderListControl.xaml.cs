/*
 * Loads its markup, then creates an OrderListViewModel that drives GridPagingBar, which exists
 * only after InitializeComponent.
 */
using Privovex.Dashboard.ViewModels.Order;
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views.Order
{
    /// <summary>
    /// 我的计划的订单，每页20条
    /// </summary>
    public partial class OrderListControl : NavigateControlBase
    {
        public OrderListControl()
        {
            InitializeComponent();
            DataContext = new OrderListViewModel(GridPagingBar);
        }
    }
}
