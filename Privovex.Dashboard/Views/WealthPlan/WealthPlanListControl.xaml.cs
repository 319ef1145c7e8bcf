/*
 * Loads its markup, then creates WealthPlanListViewModel from GridPagingBar and the plan type, so
 * one control class serves both kinds of list.
 */
using Privovex.Dashboard.Others;
using Privovex.Dashboard.ViewModels.WealthPlan;
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views.WealthPlan
{
    /// <summary>
    /// 财富计划列表（全部或我的），每页20条；双击打开详情
    /// </summary>
    public partial class WealthPlanListControl : NavigateControlBase
    {
        public WealthPlanListControl(WealthPlanType planType)
        {
            InitializeComponent();
            DataContext = new WealthPlanListViewModel(GridPagingBar, planType);
        }
    }
}
