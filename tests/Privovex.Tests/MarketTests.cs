/*
 * Checks the client's market data path against the StandIn server. System data is loaded, a user
 * logs in, and ClientStartup starts the links; quote and trade requests on RequestData then fill
 * MarketData, whose values are compared with the server's last trading day. StopLinks runs in
 * finally, so a failed assertion does not leave the links running. A second test adds and removes
 * self-selected stocks, clears the local list and reloads it, showing the list is kept on the
 * server.
 */
using System.Linq;
using System.Threading;
using Privovex.AsyncTcp;
using Privovex.Authentication;
using Privovex.Client;
using Privovex.DataHub.General;
using Privovex.DataHub.Stock;
using Privovex.Market.Others;
using Privovex.Market.ViewModels;
using Privovex.Models;
using Privovex.Models.Market;
using Privovex.Utilities.Common;
using Xunit;

namespace Privovex.Tests
{
    public class MarketTests
    {
        [Fact]
        public void QuotesAndTradesFromTheMarketLinkMergeIntoMarketData()
        {
            var server = StandIn.Connect();
            ClientStartup.LoadSystemData();
            AccountTests.Register("13800000031", "secret", "看盘");
            new Authenticate().Login("13800000031", "secret");
            ClientStartup.StartLinks();
            try
            {
                var market = RequestData.GetInstance;
                // The market link started by StartLinks is given up to ten seconds to connect.
                Assert.True(SpinWait.SpinUntil(() => market.Connected, 10000));
                var quote = new ClientRequestLiveMarket { IsReceive = 1, KindNumber = 1, Stocks = new[] { new StockCode { Market = 1, Code = "600001" } } };
                market.RequestDealStreamData(new RequestDealStream { Code = "600001", Count = 100 });
                market.RequestLiveMarket(quote);
                // The same quote subscription is sent twice, yet the data must still hold a single
                // entry for 600001, as Single below requires.
                market.RequestLiveMarket(quote);

                Assert.True(SpinWait.SpinUntil(() => MarketData.GetInstance.DealStreamList.ContainsKey("600001")
                    && MarketData.GetInstance.StockItemList != null && MarketData.GetInstance.StockItemList.Any(s => s.Code == "600001"), 10000));
                // A short pause after the first data arrives lets later updates land before the
                // values are compared.
                Thread.Sleep(500);

                var day = server.MarketStocks["600001"].Days.Last();
                var stock = MarketData.GetInstance.StockItemList.Single(s => s.Code == "600001");
                var detail = new StockInfoViewModel(new StockSkeleton("600001") { Stock = stock });
                Assert.Equal(day.Close, detail.ClosedPrice);
                // The change is the close minus the previous close, passed through TrimDecimal.
                Assert.Equal(CommonFuntions.TrimDecimal(day.Close - day.LastClose), detail.ChangedPrice);
                // 涨跌幅与振幅都以昨收为基数
                Assert.Equal(detail.ChangedPrice / day.LastClose * 100, detail.ChangedScope, 2);
                Assert.Equal((day.High - day.Low) / day.LastClose, detail.AmplitudeScope, 3);
                // BuyPrice is expected at the close minus 0.01, rounded to two places.
                Assert.Equal((float)System.Math.Round(day.Close - 0.01, 2), detail.BuyPrice);
                var trades = MarketData.GetInstance.DealStreamList["600001"];
                // The count of 100 trades matches the Count requested, and the last trade is at
                // the close.
                Assert.Equal(100, trades.Count);
                Assert.Equal(day.Close, trades.Last().Price);
            }
            finally
            {
                ClientStartup.StopLinks();
            }
        }

        [Fact]
        public void SelfSelectedStocksAreKeptOnTheServer()
        {
            StandIn.Connect();
            ClientStartup.LoadSystemData();
            AccountTests.Register("13800000032", "secret", "自选");
            new Authenticate().Login("13800000032", "secret");
            CustomStockService.LoadCustomedStocks();
            // A newly registered user starts with an empty list.
            Assert.Empty(GlobalData.CustomedStocks);

            CustomStockService.UpdateCustomedStocks(new System.Collections.Generic.List<string> { "600001" }, true);
            CustomStockService.UpdateCustomedStocks(new System.Collections.Generic.List<string> { "000001" }, true);
            CustomStockService.UpdateCustomedStocks(new System.Collections.Generic.List<string> { "600001" }, false);
            // After adding 600001 and 000001 and removing 600001, the local list is cleared, so
            // the reload must come from the server.
            GlobalData.CustomedStocks.Clear();
            CustomStockService.LoadCustomedStocks();

            Assert.Equal(new[] { "000001" }, GlobalData.CustomedStocks);
            // GroupStock reflects the reloaded list.
            Assert.Equal(new[] { "000001" }, GroupStock.GetInstance.CustomedStocks.Select(s => s.Code));
        }
    }
}
