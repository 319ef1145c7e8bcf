/*
 * Course categories. The aliases share values: 默认 is 0, 会员 is 2 and 精品 is 3.
 */
namespace Privovex.Models.Broadcast
{
    /// <summary>
    /// 课程类型
    /// </summary>
    public enum CourseCategory
    {
        全部 = 0,
        默认 = 全部,
        免费 = 1,
        收费包月 = 2,
        会员 = 收费包月,
        收费精品 = 3,
        精品 = 收费精品
    }
}
