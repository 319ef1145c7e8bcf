/*
 * Lists the views of the market screen. None is the default value, so the current view is None
 * until the first switch.
 */
namespace Privovex.Market.ViewModels
{
    /// <summary>
    /// 行情界面的视图
    /// </summary>
    public enum MarketViewType
    {
        None,
        K线图,
        分时图,
        自选,
        沪深
    }
}
