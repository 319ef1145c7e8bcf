/*
 * Pairs a numeric market with a string code; nothing here checks either value.
 */
namespace Privovex.Models
{
    /// <summary>
    /// 市场及股票代码
    /// </summary>
    public class StockCode
    {
        public int Market { get; set; }
        public string Code { get; set; }
    }
}
