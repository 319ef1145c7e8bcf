namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 指标枚举
    /// </summary>
    public enum IndexType
    {
        /// <summary>
        /// MACD指标
        /// </summary>
        MACD = 1,

        /// <summary>
        /// KDJ指标
        /// </summary>
        KDJ,

        /// <summary>
        /// BOLL指数值
        /// </summary>
        BOLL
    }
}
