/*
 * Notice kinds for a course, numbered from 0 in declaration order.
 */
namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 课程通知类型
    /// </summary>
    public enum CourseNoticeType
    {
        开始 = 0,
        停止 = 1,
        禁言 = 2
    }
}
