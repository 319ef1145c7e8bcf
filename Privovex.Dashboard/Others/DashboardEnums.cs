namespace Privovex.Dashboard.Others
{
    /// <summary>
    /// 订单管理的视图
    /// </summary>
    public enum PlanOrderViewType
    {
        我的订单列表
    }

    /// <summary>
    /// 投顾档案的视图
    /// </summary>
    public enum UserCertificationViewType
    {
        投顾认证
    }

    /// <summary>
    /// 财富计划详情的标签页，按此顺序显示（不显示管理区时去掉第三项“购买记录”）
    /// </summary>
    public enum WealthPlanDetailsViewType
    {
        股票,
        历史喊单,
        购买记录,
        评论,
        理由
    }

    /// <summary>
    /// 财富计划列表的种类
    /// </summary>
    public enum WealthPlanType
    {
        全部,
        我发布的,
        我的订阅
    }

    /// <summary>
    /// 收费方式，其值作为计划的 property 发送（0 免费，1 收费）
    /// </summary>
    public enum ChargeType
    {
        未知 = -1,
        免费 = 0,
        收费 = 1
    }

    /// <summary>
    /// 管理计划（171015）的操作，作为 status 发送：计划暂停或开通后的状态，删除为 -1
    /// </summary>
    public enum WealthPlanManageType
    {
        删除 = -1,
        暂停 = 0,
        开通 = 1
    }
}
