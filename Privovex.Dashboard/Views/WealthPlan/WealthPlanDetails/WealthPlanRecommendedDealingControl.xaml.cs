/*
 * Loads its markup, then hands GridPagingBar and the scheme number to
 * WealthPlanRecommendedDealingViewModel, which takes over the bar's page size and query callback.
 */
using Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails;
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 计划的历史喊单，每页10条
    /// </summary>
    public partial class WealthPlanRecommendedDealingControl : NavigateControlBase
    {
        public WealthPlanRecommendedDealingControl(string schemeNumber)
        {
            InitializeComponent();
            DataContext = new WealthPlanRecommendedDealingViewModel(GridPagingBar, schemeNumber);
        }
    }
}
