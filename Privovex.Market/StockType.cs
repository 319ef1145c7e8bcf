namespace Privovex.Market
{
    /// <summary>
    /// 股票列表的类型
    /// </summary>
    public enum StockType
    {
        None,
        自选,
        沪深
    }
}
