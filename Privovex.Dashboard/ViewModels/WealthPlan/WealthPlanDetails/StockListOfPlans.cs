/*
 * Wraps one plan with its stocks turned into StockDetail objects. A null StocksInfo gives an empty
 * list, so Stocks is never null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails
{
    /// <summary>
    /// 首页上的一个计划及其股票（171036 的一项）；股票的价格随行情推送更新
    /// </summary>
    public class StockListOfPlans
    {
        public StockListOfPlans(Privovex.Models.Dashboard.WealthPlanDetails plan)
        {
            Plan = plan;
            Stocks = (plan.StocksInfo ?? new List<Privovex.Models.Dashboard.StockInfoOfPlan>()).Select(info => new StockDetail(info)).ToList();
        }

        public Privovex.Models.Dashboard.WealthPlanDetails Plan { get; private set; }

        public IEnumerable<StockDetail> Stocks { get; private set; }
    }
}
