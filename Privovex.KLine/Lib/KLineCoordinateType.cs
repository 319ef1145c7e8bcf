namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 定义纵坐标第一行显示数据的类型
    /// </summary>
    public enum KLineCoordinateType
    {
        /// <summary>
        /// 使用默认的
        /// </summary>
        None,

        /// <summary>
        /// K线数据
        /// </summary>
        KLine,

        /// <summary>
        /// 成交量数据
        /// </summary>
        Volume,

        /// <summary>
        /// 指标数据
        /// </summary>
        Index
    }
}
