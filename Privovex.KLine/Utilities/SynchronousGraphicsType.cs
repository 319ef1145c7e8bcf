namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 同步的图形实体类型
    /// </summary>
    public enum SynchronousGraphicsType
    {
        /// <summary>
        /// 线型
        /// </summary>
        Line,

        /// <summary>
        /// 文字
        /// </summary>
        Text
    }
}
