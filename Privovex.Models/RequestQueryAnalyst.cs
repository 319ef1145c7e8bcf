namespace Privovex.Models
{
    /// <summary>
    /// 查询分析师请求
    /// </summary>
    public class RequestQueryAnalyst
    {
        /// <summary>
        /// 第一次查询为1其余为2
        /// </summary>
        public int OwnerId;
        /// <summary>
        /// 分页索引
        /// </summary>
        public int PageIndex = 1;
        /// <summary>
        /// 分页大小
        /// </summary>
        public int PageSize = 10;
    }
}
