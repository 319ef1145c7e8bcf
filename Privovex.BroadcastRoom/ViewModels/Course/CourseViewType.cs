namespace Privovex.BroadcastRoom.ViewModels.Course
{
    /// <summary>
    /// 课程视图类型
    /// </summary>
    public enum CourseViewType
    {
        /// <summary>
        /// None is 0, the default for an unset field. CloseWindow sits last at 3.
        /// </summary>
        None,
        /// <summary>
        /// 课程列表
        /// </summary>
        课程列表,

        /// <summary>
        /// 课程详情
        /// </summary>
        课程详情,

        /// <summary>
        /// 关闭窗口
        /// </summary>
        CloseWindow
    }
}
