/*
 * Maps a four-character quotation code to a StockType through a fixed switch. "0301" and "0303"
 * each get their own member, and every other code, null included, falls through to StockType.None.
 */
namespace Privovex.Market
{
    public static class StockTypeHelper
    {
        /// <summary>
        /// 获取股票行情标识的类型。
        /// </summary>
        /// <param name="code">4位数行情代码</param>
        /// <returns></returns>
        public static StockType GetStockTypeByCode(string code)
        {
            var ret = StockType.None;
            switch (code)
            {
                case "0301":
                    ret = StockType.自选;
                    break;
                case "0303":
                    ret = StockType.沪深;
                    break;
            }
            return ret;
        }
    }
}
