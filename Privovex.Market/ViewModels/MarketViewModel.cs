/*
 * Drives the market screen's menu of chart views and stock lists. SwitchView is the single entry
 * point: it settles the current stock code and updates the menu state. It then either points the
 * chart and detail panel at that code and requests its live data, or loads the custom or 沪深 list
 * into Stocks. The selected menu item, the list command and custom stock changes from the detail
 * panel all route into SwitchView or UpdateCustomedStock.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Privovex.AsyncTcp;
using Privovex.DataHub.General;
using Privovex.Market.Views;
using Privovex.Models;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Market;
using Privovex.Services;
using Privovex.Utilities.Common;

namespace Privovex.Market.ViewModels
{
    /// <summary>
    /// 行情界面：K 线图、分时图（走势图与盘口）和自选、沪深股票列表
    /// </summary>
    public class MarketViewModel : ViewModelBase
    {
        private MarketViewType currentNavigateMenuType;
        private List<StockSkeleton> stocks;
        private RelayCommand openStockCommand;

        public MarketViewModel()
        {
            CurrentStockBoardControl = new StockBoardControl();
            // Custom stock changes raised by the detail panel reach the list only through
            // UpdateCustomedStock.
            CurrentStockBoardControl.CurrentMarketDetailViewModel.AddToCustomListHandler += (sender, e) => UpdateCustomedStock(e.Data1, e.Data2);
            NavigateMenuTypes = new List<MarketViewType> { MarketViewType.K线图, MarketViewType.分时图, MarketViewType.自选, MarketViewType.沪深 };
        }

        public StockBoardControl CurrentStockBoardControl { get; private set; }

        public List<MarketViewType> NavigateMenuTypes { get; private set; }

        public string CurrentCode { get; private set; }

        /// <summary>
        /// Reads the same field that SelectedMenuType uses, but no change notification is ever
        /// raised under this name.
        /// </summary>
        public MarketViewType CurrentNavigateMenuType
        {
            get { return currentNavigateMenuType; }
        }

        /// <summary>
        /// 菜单的选中项，选择时切换视图
        /// </summary>
        public MarketViewType SelectedMenuType
        {
            get { return currentNavigateMenuType; }
            set
            {
                if (value != currentNavigateMenuType)
                {
                    // An empty code keeps the current stock, so picking a menu item never changes
                    // the stock.
                    SwitchView(value, "");
                }
            }
        }

        /// <summary>
        /// Its notification is raised in JustChangeMarketViewType, since its value depends only on
        /// the current view.
        /// </summary>
        public bool IsChartShown
        {
            get { return currentNavigateMenuType == MarketViewType.K线图 || currentNavigateMenuType == MarketViewType.分时图; }
        }

        /// <summary>
        /// 自选或沪深列表中的股票
        /// </summary>
        public List<StockSkeleton> Stocks
        {
            get { return stocks; }
            private set
            {
                stocks = value;
                OnPropertyChanged("Stocks");
            }
        }

        /// <summary>
        /// 打开列表中股票的 K 线图
        /// </summary>
        public ICommand OpenStockCommand
        {
            // CanExecute is true only for a StockSkeleton parameter, which keeps the cast in the
            // execute action from failing.
            get { return openStockCommand ?? (openStockCommand = new RelayCommand(para => SwitchView(MarketViewType.K线图, ((StockSkeleton)para).Code), para => para is StockSkeleton)); }
        }

        /// <summary>
        /// 切换视图；code 为空时沿用当前股票（起初为默认股票）
        /// </summary>
        public void SwitchView(MarketViewType viewType, string code)
        {
            // The code is chosen in this order: the given code, else the current one, else the
            // default from StockInfoService. Example: SwitchView(分时图, "") after opening code X
            // keeps X.
            if (!string.IsNullOrEmpty(code))
            {
                CurrentCode = code;
            }
            if (string.IsNullOrEmpty(CurrentCode))
            {
                CurrentCode = StockInfoService.GetDefaultCode();
            }

            // The menu state is updated before any view loads. None matches no case, so it changes
            // only the menu.
            JustChangeMarketViewType(viewType);
            switch (viewType)
            {
                case MarketViewType.K线图:
                case MarketViewType.分时图:
                    CurrentStockBoardControl.CurrentStockChartControl.SwitchChart(CurrentCode,
                        viewType == MarketViewType.K线图 ? DrawingType.KLineChart : DrawingType.TimeSharingChart);
                    CurrentStockBoardControl.CurrentMarketDetailViewModel.ChangeStock(CurrentCode);
                    RequestCurrentStockMarketData();
                    break;
                case MarketViewType.自选:
                    // Stocks receives GroupStock's own list object here, not a copy.
                    Stocks = GroupStock.GetInstance.CustomedStocks;
                    break;
                case MarketViewType.沪深:
                    Stocks = GroupStock.GetInstance.HushenStocks;
                    break;
            }
        }

        /// <summary>
        /// 只改变菜单的选中项
        /// </summary>
        public void JustChangeMarketViewType(MarketViewType viewType)
        {
            currentNavigateMenuType = viewType;
            OnPropertyChanged("SelectedMenuType");
            OnPropertyChanged("IsChartShown");
        }

        /// <summary>
        /// 自选股变化后刷新自选列表
        /// </summary>
        public void UpdateCustomedStock(string code, bool isAdded)
        {
            // Only a custom list that is currently shown gets refreshed; otherwise the next switch
            // to 自选 reads the current list anyway.
            if (currentNavigateMenuType == MarketViewType.自选)
            {
                // A new list object is assigned because reassigning the same List instance would
                // leave the bound value unchanged.
                Stocks = new List<StockSkeleton>(GroupStock.GetInstance.CustomedStocks);
            }
        }

        /// <summary>
        /// 取当前股票的成交明细并订阅其行情
        /// </summary>
        public void RequestCurrentStockMarketData()
        {
            if (string.IsNullOrEmpty(CurrentCode))
            {
                return;
            }

            // 成交明细先到，行情到达时明细面板即从 MarketData 取出它们
            RequestData.GetInstance.RequestDealStreamData(new RequestDealStream { Code = CurrentCode, Count = 100 });
            RequestData.GetInstance.RequestLiveMarket(new ClientRequestLiveMarket
            {
                IsReceive = 1,
                KindNumber = 1,
                Stocks = new[] { new StockCode { Market = StockHelper.GetMarket(CurrentCode), Code = CurrentCode } }
            });
        }
    }
}
