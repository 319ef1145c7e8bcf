/*
 * Pairs the position of the requested data with whether the request serves synchronization.
 */
namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 一次数据请求的用途
    /// </summary>
    public class RequestDataState
    {
        public DataPosition Position { get; set; }

        public bool IsSynchronous { get; set; }
    }
}
