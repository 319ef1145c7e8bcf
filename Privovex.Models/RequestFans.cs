/*
 * Paged fan search for one owner; the defaults ask for page 1 of 10.
 */
namespace Privovex.Models
{
    /// <summary>
    /// 群聊组可添加好友（粉丝）查询条件
    /// </summary>
    public class RequestFans
    {
        public int OwnerId;
        public string Query;
        public int PageIndex = 1;
        public int PageSize = 10;
    }
}
