/*
 * Lists three wealth-plan views; renaming a member changes its navigation key.
 */
namespace Privovex.Dashboard.ViewModels.WealthPlan
{
    /// <summary>
    /// 财富计划模块的视图，ToString() 的名称作为导航目标
    /// </summary>
    public enum WealthPlanViewType
    {
        我的财富计划,
        发布财富计划,
        财富计划详情
    }
}
