namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 定义图表上下文菜单的命令
    /// </summary>
    internal enum ContextMenuCommand
    {
        /// <summary>
        /// 全选命令
        /// </summary>
        SelectAll,

        /// <summary>
        /// 取消全选命令
        /// </summary>
        UnselectAll,

        /// <summary>
        /// 删除命令
        /// </summary>
        Delete,

        /// <summary>
        /// 全部删除命令
        /// </summary>
        DeleteAll,

        /// <summary>
        /// 移动到最前面
        /// </summary>
        MoveToFront,

        /// <summary>
        /// 移动到最后面
        /// </summary>
        MoveToBack,

        /// <summary>
        /// 撤销命令
        /// </summary>
        Undo,

        /// <summary>
        /// 重做命令
        /// </summary>
        Redo,

        /// <summary>
        /// 属性命令
        /// </summary>
        SerProperties
    }
}
