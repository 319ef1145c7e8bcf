/*
 * View names whose text serves as view keys and menu titles.
 */
namespace Privovex.Forecast.ViewModels
{
    public enum ForecastsViewType
    {
        None,
        我的操盘建议,
        发布操盘建议,
        操盘建议详情,
        我收藏的操盘建议
    }
}
