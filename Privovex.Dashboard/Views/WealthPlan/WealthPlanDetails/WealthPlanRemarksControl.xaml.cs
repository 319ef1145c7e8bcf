/*
 * Only loads its markup; the constructor creates no view model and sets no DataContext.
 */
namespace Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 计划的推荐理由（DataContext 为 WealthPlanRemarksViewModel）
    /// </summary>
    public partial class WealthPlanRemarksControl
    {
        public WealthPlanRemarksControl()
        {
            InitializeComponent();
        }
    }
}
