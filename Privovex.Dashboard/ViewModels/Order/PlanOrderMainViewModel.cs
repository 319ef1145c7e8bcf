/*
 * Hosts the plan-order section with a single menu item, 我的订单列表. When that name is requested,
 * CreateView builds an OrderListControl and registers it through SetupView with a null view model.
 */
using System.Collections.ObjectModel;
using Privovex.Dashboard.Others;
using Privovex.Dashboard.Views.Order;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.Order
{
    public class PlanOrderMainViewModel : MainViewModelBase<PlanOrderNavigateMessage>
    {
        public PlanOrderMainViewModel()
        {
            Init();
        }

        protected override void CreateView(string viewName)
        {
            // Names other than 我的订单列表 fall through, and no view is created.
            switch (viewName)
            {
                case "我的订单列表":
                        {
                            SetupView(viewName, new OrderListControl(), null);
                            break;
                        }
            } 
        }

        private void Init()
        {
            MenuItems = new ObservableCollection<MainMenuItem>
				{
					new MainMenuItem {Title = PlanOrderViewType.我的订单列表.ToString()}
				};
        }
    }
}
