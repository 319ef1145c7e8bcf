/*
 * Paged member query for one group, defaulting to page 1 of 10.
 */
namespace Privovex.Models
{
    /// <summary>
    /// 查询群聊组成员条件
    /// </summary>
    public class RequestUsersInMessageGroup
    {
        public int GroupId;
        public int PageIndex = 1;
        public int PageSize = 10;
    }
}
