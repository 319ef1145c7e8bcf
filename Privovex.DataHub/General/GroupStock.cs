/*
 * Builds per-stock skeletons for the user's custom stocks and for every stock in
 * GlobalData.BriefStocks, filling name, class and custom flag through StockHelper, and keeps them
 * in one lazily created shared instance. Both lists are snapshots taken on first access.
 * UpdateCustomedStocks edits only the custom list, and Dispose drops the instance so the next
 * GetInstance rebuilds both from GlobalData.
 */
using System.Collections.Generic;
using System.Linq;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Stock;

namespace Privovex.DataHub.General
{
    public class StockSkeleton
    {
        public StockSkeleton(string code)
        {
            Code = code;
            Name = StockHelper.GetStockName(code);
            StockClass = StockHelper.GetStockClass(code);
            IsCustomedStock = StockHelper.IsCustomedStock(code);
            // Each skeleton starts with an empty stock record holding fresh K-line and five-record
            // objects, so Stock is not null right after construction.
            Stock = new StockInfo {KLineInfo = new Models.KLineInfo(), FiveRecords = new HandicapFiveRecords()};
        }

        public StockInfo Stock { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public StockClass StockClass { get; set; }
        public bool IsCustomedStock { get; set; }
    }

    public class GroupStock : System.IDisposable
    {
        private static GroupStock instance;
        private readonly List<StockSkeleton> hushenStocks;
        private List<StockSkeleton> customedStocks;

        private GroupStock()
        {
            var customStocks = GlobalData.CustomedStocks;
            var allStocks = GlobalData.BriefStocks;
            customedStocks = GetSkeletons(customStocks);
            hushenStocks = GetSkeletons(allStocks.Keys);
        }

        public static GroupStock GetInstance
        {
            get { return instance ?? (instance = new GroupStock()); }
        }

        public List<StockSkeleton> CustomedStocks
        {
            get { return customedStocks; }
        }

        public List<StockSkeleton> HushenStocks
        {
            get { return hushenStocks; }
        }

        public void Dispose()
        {
            instance = null;
        }

        public void UpdateCustomedStocks(List<string> stocks, bool isAdd = true)
        {
            if (isAdd)
            {
                var skeletons = GetSkeletons(stocks);
                // No duplicate check is made, so adding a code that is already present yields a
                // second skeleton; GlobalData.CustomedStocks is left untouched.
                customedStocks.AddRange(skeletons);
            }
            else
            {
                // Removal builds a new list, so a list obtained earlier from CustomedStocks keeps
                // the removed entries.
                customedStocks = customedStocks.Where(custom => !stocks.Contains(custom.Code)).ToList();
            }
        }

        private static List<StockSkeleton> GetSkeletons(IEnumerable<string> list)
        {
            var skeletons = list.Select(stock => new StockSkeleton(stock)).ToList();
            return skeletons;
        }
    }
}
