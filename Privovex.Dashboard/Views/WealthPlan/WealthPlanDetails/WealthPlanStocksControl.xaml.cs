/*
 * Only loads its markup; its DataContext is supplied from outside this constructor.
 */
namespace Privovex.Dashboard.Views.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 计划的股票及涨幅（DataContext 为 WealthPlanStocksViewModel）
    /// </summary>
    public partial class WealthPlanStocksControl
    {
        public WealthPlanStocksControl()
        {
            InitializeComponent();
        }
    }
}
