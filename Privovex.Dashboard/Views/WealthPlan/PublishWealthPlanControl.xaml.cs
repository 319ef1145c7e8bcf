/*
 * Loads its markup and creates its own PublishWealthPlanViewModel as DataContext, so each control
 * instance gets a separate view model.
 */
using Privovex.Dashboard.ViewModels.WealthPlan;
using Privovex.Utilities.Others;

namespace Privovex.Dashboard.Views.WealthPlan
{
    /// <summary>
    /// 发布财富计划的表单，股票可从自动完成列表选择
    /// </summary>
    public partial class PublishWealthPlanControl : NavigateControlBase
    {
        public PublishWealthPlanControl()
        {
            InitializeComponent();
            DataContext = new PublishWealthPlanViewModel();
        }
    }
}
