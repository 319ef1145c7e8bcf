namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 定义数据落在图表上的位置
    /// </summary>
    public enum DataPosition
    {
        /// <summary>
        /// 左边缘
        /// </summary>
        Left,

        /// <summary>
        /// 中间
        /// </summary>
        Current,

        /// <summary>
        /// 右边缘
        /// </summary>
        Right
    }
}
