namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 图形实体对象修改的方式
    /// </summary>
    public enum GraphicsOperation
    {
        /// <summary>
        /// 添加
        /// </summary>
        Add,

        /// <summary>
        /// 删除
        /// </summary>
        Delete,

        /// <summary>
        /// 修改
        /// </summary>
        Change
    }
}
