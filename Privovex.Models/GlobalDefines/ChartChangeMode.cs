/*
 * Kinds of chart change exchanged for synchronisation, numbered 1 to 18. Sender and receiver names
 * collapse onto one value, so a switch can list only one name per value, because duplicate case
 * values do not compile.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 图表同步状态的变化；发送方与接收方对同一变化使用的不同名称取同一值
    /// </summary>
    public enum ChartChangeMode
    {
        AddData = 1,
        GraphicsChanged = 2,
        TimeFrameChanged = 3,
        /// <summary>
        /// ChangeByMove, ChangeByScale and Zoom all equal TimeFrameChanged (3), so a receiver
        /// cannot tell them apart.
        /// </summary>
        ChangeByMove = TimeFrameChanged,
        ChangeByScale = TimeFrameChanged,
        Zoom = TimeFrameChanged,
        CycleKLineChanged = 4,
        UpdateKLineItems = 5,
        IndexChanged = 6,
        SnapshotChanged = 7,
        StockChanged = 8,
        NewStockDataChanged = 9,
        /// <summary>
        /// AddPreviousItems and JumpToDateTime both arrive as 9, the value of NewStockDataChanged.
        /// </summary>
        AddPreviousItems = NewStockDataChanged,
        JumpToDateTime = NewStockDataChanged,
        OpenShotData = 10,
        UpdateRealtimeKLine = OpenShotData,
        DrawLine = 11,
        Line = DrawLine,
        DrawSegment = 12,
        Ray = DrawSegment,
        DrawArrow = 13,
        Arrow = DrawArrow,
        DrawGoldenLine = 14,
        DrawGoldenSectionLine = DrawGoldenLine,
        DrawGannLine = 15,
        DrawGannFanline = DrawGannLine,
        DrawRectangle = 16,
        DrawEllipse = 17,
        DrawText = 18
    }
}
