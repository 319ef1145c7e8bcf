/*
 * View names for the forecast area; None is -1, so the rest count up from 0.
 */
namespace Privovex.Forecast.Others
{
    public enum ForecastViewType
    {
        None = -1,
        操盘建议列表,
        发布操盘建议,
        操盘建议评论
    }
}
