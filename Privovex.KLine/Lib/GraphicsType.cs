namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 定义图表类型
    /// </summary>
    public enum GraphicsType
    {
        /// <summary>
        /// 所有绘图
        /// </summary>
        All,

        /// <summary>
        /// 用户绘图
        /// </summary>
        UserPaint,

        /// <summary>
        /// 主图(K线，成交量，指标图)
        /// </summary>
        MainChart,

        /// <summary>
        /// K线
        /// </summary>
        KLine,

        /// <summary>
        /// 说明线
        /// </summary>
        SystemLine,

        /// <summary>
        /// 指标
        /// </summary>
        Index,

        /// <summary>
        /// 十字线
        /// </summary>
        Cross,

        /// <summary>
        /// 侧边栏数据
        /// </summary>
        SideMarketDetailData,

        /// <summary>
        /// 横坐标、纵坐标、时间标签
        /// </summary>
        Background,

        /// <summary>
        /// 标记
        /// </summary>
        MarkText
    }
}
