namespace Privovex.Models
{
    /// <summary>
    /// 实时K线信息类型
    /// </summary>
    public class RealtimeKLineInfo
    {
        /// <summary>
        /// k线数据
        /// </summary>
        public RealtimeKLineData KLineData;

        /// <summary>
        /// K线数据类型
        /// </summary>
        public string Type;
    }
}
