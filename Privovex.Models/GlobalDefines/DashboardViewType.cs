/*
 * Dashboard views, numbered implicitly from 0. An explicit alias resets the count, so 私信 is 5, its
 * alias 消息管理 is also 5, and 个人理财 after it is 6.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 交易界面（仪表盘）的视图，以 ToString() 的名称作为导航目标；
    /// 调用方对同一视图使用的另一个名称取同一值，其 ToString() 返回先声明的名称
    /// </summary>
    public enum DashboardViewType
    {
        个人账户,
        广播室,
        其他合作方,
        投顾档案,
        财富机会,
        私信,
        消息管理 = 私信,
        个人理财,
        订单管理,
        账户中心,
        设置,
        财富计划,
        WealthPlan = 财富计划,
        操盘建议,
        TradingSuggestion = 操盘建议,
        走势预测 = 操盘建议,
        直播管理,
        直播间,
        解盘,
        我的账户
    }
}
