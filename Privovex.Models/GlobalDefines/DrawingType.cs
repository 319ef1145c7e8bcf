/*
 * Chart and sync data kinds. All KLine aliases equal 1 and all TimeSharing aliases equal 2, and
 * Drawing_Undefine (0) is what an unset field holds.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 图表及同步数据类型，同一图表的几个名称取同一值
    /// </summary>
    public enum DrawingType
    {
        Drawing_Undefine = 0,
        KLine = 1,
        KLineChart = KLine,
        Chart = KLine,
        Drawing_KLine = KLine,
        DtKLineState = KLine,
        TimeSharing = 2,
        TimeSharingChart = TimeSharing,
        Drawing_TimeSharing = TimeSharing,
        DtTimeSharingState = TimeSharing,
        MarketView = 3,
        MarketWideTrends = 4,
        Pic = 5,
        DtCaptureImage = Pic
    }
}
