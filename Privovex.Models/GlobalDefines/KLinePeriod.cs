/*
 * Candle periods and the data direction. Weekly (7) is numbered before Daily (8), so sorting by
 * value does not sort by period length.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// K 线周期（KLineRequest.KType）；图表的周期下拉框按位置加一取值，日线与周线互换
    /// </summary>
    public enum KLinePeriod
    {
        Min1 = 1,
        Min5 = 2,
        Min15 = 3,
        Min30 = 4,
        Min60 = 5,
        Min240 = 6,
        Weekly = 7,
        Daily = 8,
        Day = Daily,
        Monthly = 9
    }

    /// <summary>
    /// 数据方向：Forward 取指定时间及以前，Back 取指定时间及以后
    /// </summary>
    public enum SortOrder
    {
        Forward = 0,
        Back = 1
    }
}
