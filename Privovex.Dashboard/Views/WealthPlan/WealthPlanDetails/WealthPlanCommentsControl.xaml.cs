/*
 * Loads its markup, then creates WealthPlanCommentsViewModel with GridPagingBar and the plan id,
 * so each instance shows and posts comments for one plan.
 */
using Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails;
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 计划的评论：发表评论、回复，每页10条
    /// </summary>
    public partial class WealthPlanCommentsControl : NavigateControlBase
    {
        public WealthPlanCommentsControl(int planId)
        {
            InitializeComponent();
            DataContext = new WealthPlanCommentsViewModel(GridPagingBar, planId);
        }
    }
}
