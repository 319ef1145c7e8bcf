/*
 * Carries synchronization data for a room and user, with a stock code and push count.
 */
namespace Privovex.Models
{
    public class SynchronousInfo
    {
        /// <summary>
        /// 股票编码类型
        /// </summary>
        public string Code;
        public long RoomId;
        public int SynchronizationCount;
        public string SynchronousData;
        public string UserId;
    }
}
