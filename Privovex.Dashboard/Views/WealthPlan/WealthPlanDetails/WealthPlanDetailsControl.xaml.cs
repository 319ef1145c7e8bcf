/*
 * Only loads its markup; this constructor creates no view model, so WealthPlanDetailsViewModel is
 * assigned as DataContext from outside.
 */
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 财富计划详情（DataContext 为 WealthPlanDetailsViewModel）：概要、管理区和各标签页
    /// </summary>
    public partial class WealthPlanDetailsControl : NavigateControlBase
    {
        public WealthPlanDetailsControl()
        {
            InitializeComponent();
        }
    }
}
