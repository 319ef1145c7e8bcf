namespace Privovex.Models
{
    /// <summary>
    /// Byte-sized count and order limit one message to 255 packets; PacketStart is unsigned.
    /// </summary>
    public struct PacketHead
    {
        /// <summary>
        /// 数据名
        /// </summary>
        public byte Command;

        /// <summary>
        /// 包总数
        /// </summary>
        public byte PacketCount;

        /// <summary>
        /// 包编号
        /// </summary>
        public byte PacketOrder;

        /// <summary>
        /// 包起始位置
        /// </summary>
        public uint PacketStart;

        /// <summary>
        /// 会话ID
        /// </summary>
        public int SessionId;

        /// <summary>
        /// 总数据长度
        /// </summary>
        public int TotalLength;
    }
}
