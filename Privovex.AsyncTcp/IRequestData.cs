namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 一条服务器连接上的请求和数据分发
    /// </summary>
    public interface IRequestData
    {
        /// <summary>
        /// 连接状态，由 ConnectionManager 设置
        /// </summary>
        bool Connected { get; set; }

        /// <summary>
        /// 按业务类型解包收到的数据并通知订阅者
        /// </summary>
        void AnalyzeData(short kind, byte[] data, byte command, int sessionId);
    }
}
