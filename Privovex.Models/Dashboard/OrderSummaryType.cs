namespace Privovex.Models.Dashboard
{
    /// <summary>
    /// 订单概况类型
    /// </summary>
    public enum OrderSummaryType
    {
        NewOrder = 1,
        待支付 = NewOrder,
        BusinessOrder = 2,
        充值中 = BusinessOrder
    }

    /// <summary>
    /// 订单明细类别
    /// </summary>
    public enum OrderType
    {
    }
}
