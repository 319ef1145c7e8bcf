namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 定义缩放的方式
    /// </summary>
    public enum ScaleMode
    {
        /// <summary>
        /// No scaling; as the first member, an unset ScaleMode is None.
        /// </summary>
        None,

        /// <summary>
        /// 缩放至默认值
        /// </summary>
        Default,

        /// <summary>
        /// 放大
        /// </summary>
        ZoomIn,

        /// <summary>
        /// 缩小
        /// </summary>
        ZoomOut
    }
}
