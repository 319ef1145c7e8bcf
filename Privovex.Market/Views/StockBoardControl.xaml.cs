/*
 * Code-behind for the single-stock board. It builds the detail panel's view model once the XAML
 * elements exist and exposes the chart control to MarketViewModel.
 */
using Privovex.KLine;
using Privovex.Market.ViewModels;

namespace Privovex.Market.Views
{
    /// <summary>
    /// 个股行情：左为图表，右为报价、五档盘口和成交明细
    /// </summary>
    public partial class StockBoardControl
    {
        public StockBoardControl()
        {
            InitializeComponent();
            // This must come after InitializeComponent, since DealStreams and DetailPanel are
            // created by it.
            CurrentMarketDetailViewModel = new MarketDetailViewModel { CurrentDealStreamControl = DealStreams };
            DetailPanel.DataContext = CurrentMarketDetailViewModel;
        }

        public MarketDetailViewModel CurrentMarketDetailViewModel { get; private set; }

        public StockChartControl CurrentStockChartControl
        {
            get { return StockChart; }
        }
    }
}
