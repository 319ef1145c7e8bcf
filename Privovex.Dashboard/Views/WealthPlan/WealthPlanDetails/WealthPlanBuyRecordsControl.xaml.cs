/*
 * Loads its markup, then creates WealthPlanBuyRecordsViewModel from GridPagingBar and the scheme
 * number, so each instance queries exactly one plan's records.
 */
using Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails;
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 计划的购买记录，每页10条
    /// </summary>
    public partial class WealthPlanBuyRecordsControl : NavigateControlBase
    {
        public WealthPlanBuyRecordsControl(string schemeNumber)
        {
            InitializeComponent();
            DataContext = new WealthPlanBuyRecordsViewModel(GridPagingBar, schemeNumber);
        }
    }
}
