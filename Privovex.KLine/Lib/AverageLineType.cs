namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 定义均线类型
    /// </summary>
    public enum AverageLineType
    {
        /// <summary>
        /// 5日线
        /// </summary>
        FiveDays = 5,

        /// <summary>
        /// 10日线
        /// </summary>
        TenDays = 10,

        /// <summary>
        /// 15日线
        /// </summary>
        FifteenDays = 15,

        /// <summary>
        /// 20日线
        /// </summary>
        TwentyDays = 20,
    }
}
