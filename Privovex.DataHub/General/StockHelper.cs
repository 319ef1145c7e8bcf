/*
 * Looks up stock details by code in GlobalData's shared caches and uses a fixed fallback when a
 * code is absent.
 */
using System.Linq;
using Privovex.Models.GlobalDefines;

namespace Privovex.DataHub.General
{
    public static class StockHelper
    {
        public static string GetStockName(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return string.Empty;
            }

            var allStocks = GlobalData.BriefStocks;

            // An unknown code comes back as its own name; a null or empty code gives an empty
            // string.
            return allStocks.ContainsKey(code) ? allStocks[code].BriefName : code;
        }


        public static StockClass GetStockClass(string code)
        {
            var allStocks = GlobalData.BriefStocks;

            // Unlike GetStockName there is no null check, so a null code makes the dictionary
            // lookup throw ArgumentNullException.
            return allStocks.ContainsKey(code) ? (StockClass) allStocks[code].StockClass : StockClass.Unknown;
        }

        /// <summary>
        /// 行情请求中的市场即证券类型（1 沪，2 深）
        /// </summary>
        public static int GetMarket(string code)
        {
            return GlobalData.BriefStocks.ContainsKey(code) ? GlobalData.BriefStocks[code].StockType : 1;
        }

        public static bool IsCustomedStock(string code)
        {
            return GlobalData.CustomedStocks.Contains(code);
        }
    }
}
