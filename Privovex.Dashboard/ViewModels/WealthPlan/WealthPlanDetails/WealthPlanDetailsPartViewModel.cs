/*
 * Builds the tabbed detail area for one plan. It makes one menu entry per
 * WealthPlanDetailsViewType name, then registers a view, and where needed a view model, for each
 * tab from the plan's details. Stocks and reasons get view models built here from the plan data.
 * The other tabs get controls built from the scheme number or the plan id. When the manage area is
 * hidden, only the 购买记录 menu entry is removed; its view is still registered.
 */
using System;
using System.Collections.ObjectModel;
using Privovex.Dashboard.Others;
using Privovex.Models.Dashboard;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails
{
    public class WealthPlanDetailsPartViewModel : MainViewModelBase<WealthPlanDetailsNavigateMessage>
    {
        public WealthPlanDetailsPartViewModel(Privovex.Models.Dashboard.WealthPlanDetails details, bool isShowManageArea)
        {
            // Must be set before Init, which reads it to decide whether to drop the 购买记录 entry.
            IsShowManageArea = isShowManageArea;
            Init();
            SetupView(WealthPlanDetailsViewType.股票.ToString(), new Views.WealthPlan.WealthPlanDetails.WealthPlanStocksControl(), new WealthPlanStocksViewModel(details.StocksInfo));
            SetupView(WealthPlanDetailsViewType.历史喊单.ToString(), new Views.WealthPlan.WealthPlanDetails.WealthPlanRecommendedDealingControl(details.SchemeNumber));
            SetupView(WealthPlanDetailsViewType.购买记录.ToString(), new Views.WealthPlan.WealthPlanDetails.WealthPlanBuyRecordsControl(details.SchemeNumber));
            SetupView(WealthPlanDetailsViewType.评论.ToString(), new Views.WealthPlan.WealthPlanDetails.WealthPlanCommentsControl(details.Id));
            SetupView(WealthPlanDetailsViewType.理由.ToString(), new Views.WealthPlan.WealthPlanDetails.WealthPlanRemarksControl(), new WealthPlanRemarksViewModel(details.Reasons));
        }

        private bool IsShowManageArea { get; set; }

        private void Init()
        {
            // Enum.GetNames lists the names by underlying value, and Init relies on that order.
            var names = Enum.GetNames(typeof (WealthPlanDetailsViewType));
            MenuItems = new ObservableCollection<MainMenuItem>();
            foreach (var name in names)
            {
                MenuItems.Add(new MainMenuItem
                {
                    Title = name
                });
            }
            if (!IsShowManageArea)
            {
                // Removes the 购买记录 entry by position: the entries follow the enum's values,
                // so its value is its index.
                MenuItems.RemoveAt((int) WealthPlanDetailsViewType.购买记录);
            }
        }
    }
}
