namespace Privovex.KLine
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum ChartDataType
    {
        /// <summary>
        /// K线
        /// </summary>
        KLine,

        /// <summary>
        /// 分时
        /// </summary>
        TimeSharing,

        /// <summary>
        /// 实时K线
        /// </summary>
        RealtimeKLine,

        /// <summary>
        /// 实时分时
        /// </summary>
        RealtimeTimeSharing
    }
}
