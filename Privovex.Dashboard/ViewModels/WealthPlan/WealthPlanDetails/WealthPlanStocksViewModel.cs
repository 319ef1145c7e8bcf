/*
 * Turns a plan's stock entries into bindable rows. Each StockDetail takes its code and prices from
 * a StockInfoOfPlan, looks up the stock's name through StockHelper, and derives Scope, the percent
 * change from the last close, whenever LastPrice is set. WealthPlanStocksViewModel builds one row
 * per entry in input order and exposes them as an ObservableCollectionEx for the 股票 tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privovex.DataHub.General;
using Privovex.Models.Dashboard;
using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;

namespace Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails
{
    public class StockDetail : ViewModelBase
    {
        private float lastPrice;
        private double scope;

        public StockDetail(StockInfoOfPlan info)
        {
            Code = info.Code;
            // string.Format turns a null name into an empty string.
            Name = string.Format("{0}", StockHelper.GetStockName(Code));
            // Must be assigned before LastPrice, because the LastPrice setter computes Scope from
            // it.
            LastClosedPrice = info.LastClosePrice;
            LastPrice = info.LastPrice;
        }

        public string Name { get; set; }

        public string Code { get; set; }

        public float LastPrice
        {
            get
            {
                return lastPrice;
            }
            set
            {
                lastPrice = value;
                // Percent change measured against the last close, rounded to 2 places. For close
                // 10 and last 11: (11-10)/10*100 = 10. Any |LastClosedPrice| under 0.001 gives 0.
                // Changing LastClosedPrice later does not recompute this.
                Scope = Math.Round((Math.Abs(LastClosedPrice) < 0.001 ? 0.0F : (LastPrice - LastClosedPrice)/LastClosedPrice)*100, 2);
                OnPropertyChanged("LastPrice");
            }
        }

        public double Scope
        {
            get
            {
                return scope;
            }
            set
            {
                scope = value;
                OnPropertyChanged("Scope");
            }
        }

        public float LastClosedPrice { get; set; }
    }

    internal class WealthPlanStocksViewModel : ViewModelBase, IView
    {
        public WealthPlanStocksViewModel(IEnumerable<StockInfoOfPlan> list)
        {
            Init(list);
        }

        public ObservableCollectionEx<StockDetail> Stocks { get; set; }

        public void Activated(object state)
        {
        }

        private void Init(IEnumerable<StockInfoOfPlan> list)
        {
            // Enumerates the input once, when the view model is built.
            var stocks = new List<StockDetail>(list.Select(stockInfoOfPlan => new StockDetail(stockInfoOfPlan)));
            Stocks = new ObservableCollectionEx<StockDetail>(stocks);
        }
    }
}
