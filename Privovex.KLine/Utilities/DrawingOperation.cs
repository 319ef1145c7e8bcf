namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 定义绘图操作
    /// </summary>
    public enum DrawingOperation
    {
        /// <summary>
        /// 绘制整个图表
        /// </summary>
        DrawChart,

        /// <summary>
        /// 添加新的元素（非快照）
        /// </summary>
        AddItems,

        /// <summary>
        /// 添加快照的元素
        /// </summary>
        AddSnapshotItems,

        /// <summary>
        /// 移动
        /// </summary>
        Move,

        /// <summary>
        /// 缩放（只针对K线）
        /// </summary>
        Zoom
    }
}
