/*
 * Hosts the market screen. The constructor builds a MarketViewModel after InitializeComponent and
 * makes it the DataContext, and the rest of the public members forward to that view model. The
 * detail view model and the stock chart are reached through its CurrentStockBoardControl.
 * NavigateToChart picks a chart type when none is given.
 */
using System.Windows;
using System.Windows.Controls;
using Privovex.KLine;
using Privovex.Market.ViewModels;
using Privovex.Models.Interfaces;

namespace Privovex.Market.Views
{
    /// <summary>
    /// Interaction logic for MarketControl.xaml
    /// </summary>
    public partial class MarketControl : UserControl, IUpdateCurrentView
    {
        /// <summary>
        /// Created once per control and never replaced, so the forwarding members always reach the
        /// same view model.
        /// </summary>
        private readonly MarketViewModel marketViewModel;

        public MarketControl()
        {
            this.InitializeComponent();
            
            marketViewModel = new MarketViewModel();
            DataContext = marketViewModel;
        }

        public MarketViewModel CurrentMarketViewModel
        {
            get
            {
                return marketViewModel;
            }
        }

        public MarketDetailViewModel CurrentMarketDetailViewModel
        {
            get
            {
                // Reads through CurrentStockBoardControl on every call, so it returns whichever
                // detail view model that board holds at the moment.
                return marketViewModel.CurrentStockBoardControl.CurrentMarketDetailViewModel;
            }
        }

        public StockChartControl CurrentStockChart
        {
            get
            {
                return marketViewModel.CurrentStockBoardControl.CurrentStockChartControl;
            }
        }

        /// <summary>
        /// The data argument is ignored, and the view model re-requests quotes for its current
        /// stock.
        /// </summary>
        public void UpdateAllData(object data)
        {
            marketViewModel.RequestCurrentStockMarketData();
        }

        private void MarketControl_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        public void JustChangeMarketViewType(MarketViewType viewType)
        {
            marketViewModel.JustChangeMarketViewType(viewType);
        }

        public void UpdateCustomedStock(string code, bool isAdded)
        {
            marketViewModel.UpdateCustomedStock(code, isAdded);
        }

        private void MarketControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 切换界面。
        /// </summary>
        /// <param name="code">股票代码，默认情况下，切换时股票代码不会改变。</param>
        /// <param name="viewType">切换界面的类型默认情况下切换到K线图。</param>
        public void NavigateToChart(string code="", MarketViewType viewType = MarketViewType.None)
        {
            // 当外部没有传入界面切换类型时，留在当前界面。
            MarketViewType currentNavigateMenuType = marketViewModel.CurrentNavigateMenuType;
            if (viewType == MarketViewType.None)
            {
                // Only the two chart views are kept, and any other current view goes to K线图. For
                // example, calling with None while on 分时图 stays on 分时图.
                if (currentNavigateMenuType == MarketViewType.K线图 || currentNavigateMenuType== MarketViewType.分时图)
                {
                    viewType = currentNavigateMenuType;
                }
                else
                {
                    viewType = MarketViewType.K线图;
                }
            }
            // The code is passed through unchanged, and SwitchView decides how it is used.
            marketViewModel.SwitchView(viewType, code);
        }
    }

}
