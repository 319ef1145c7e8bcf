namespace Privovex.Models
{
    /// <summary>
    /// 房间响应
    /// </summary>
    public class RoomMessage
    {
        /// <summary>
        /// 当前讲师
        /// </summary>
        public int curr_lecturer;
        /// <summary>
        /// 1在线观众，-1主播
        /// </summary>
        public int lineuses;
        /// <summary>
        /// 房间点赞数（网友刷的）
        /// </summary>
        public int praises;
        /// <summary>
        /// (0-讲座未开始 1-讲座开始 2-讲座暂停 3-讲座结束
        /// </summary>
        public int status;
    }
}
