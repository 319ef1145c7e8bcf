namespace Privovex.Models
{
    /// <summary>
    /// 指定分析师请求请求
    /// </summary>
    public class RequestQuerySpecialAnalyst : RequestQueryAnalyst
    {
        /// <summary>
        /// 关键词
        /// </summary>
        public string KeyQuery = string.Empty;
    }
}
