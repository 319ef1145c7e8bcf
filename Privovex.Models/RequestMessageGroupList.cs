namespace Privovex.Models
{
    /// <summary>
    /// 消息群组列表
    /// </summary>
    public class RequestMessageGroupList
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public int UserId;

        /// <summary>
        /// 起始页
        /// </summary>
        public int PageIndex = 1;

        /// <summary>
        /// 页大小
        /// </summary>
        public int PageSize = 10;
    }
}
