/*
 * Returns the Code of the first entry's Value in GlobalData.BriefStocks, so that collection must
 * hold at least one entry.
 */
using System.Linq;
using Privovex.DataHub.General;

namespace Privovex.Services
{
    public class StockInfoService
    {
        public static string GetDefaultCode()
        {
            return GlobalData.BriefStocks.FirstOrDefault().Value.Code;
        }
    }
}
