/*
 * Forecast list kinds; 收藏的 equals 我收藏的, so both are 0.
 */
namespace Privovex.Forecast.Views
{
    public enum ForecastType
    {
        我收藏的,
        收藏的 = 我收藏的,
        我发布的,
        其他
    }
}
