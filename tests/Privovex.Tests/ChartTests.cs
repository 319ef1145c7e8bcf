/*
 * Checks the chart library's moving average and its MACD, KDJ and BOLL indexes against values
 * worked by hand on a tiny bar series. It then checks the two synchronization-state queues and the
 * KLine request table. The receiving queue applies states at once or keeps only the last while
 * held. The sending queue keeps order and starts again after StopWork. The last test sends two
 * KLine requests over a market link and keeps only answers whose SessionId the table still knows.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Privovex.AsyncTcp;
using Privovex.KLine.Lib;
using Privovex.KLine.Utilities;
using Privovex.Models;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Xunit;

namespace Privovex.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// 收盘价 10、11、12、13、14，最高、最低为收盘价 ±0.5
        /// </summary>
        private static KLineInfo[] Bars(int count)
        {
            // Only LastPrice, MaxPrice and MinPrice are set; for i = 1 that is close 11, high 11.5
            // and low 10.5.
            return Enumerable.Range(0, count).Select(i => new KLineInfo { LastPrice = 10 + i, MaxPrice = 10.5f + i, MinPrice = 9.5f + i }).ToArray();
        }

        [Fact]
        public void MovingAverageAndTheThreeIndexesMatchHandWorkedValues()
        {
            // While fewer than five bars exist, the average covers those present: bar 2 gives (10
            // + 11) / 2 = 10.5, and bar 5 gives 60 / 5 = 12.
            Assert.Equal(new[] { 10f, 10.5f, 11f, 11.5f, 12f }, new AverageLine(Bars(5)).GetAverageLine(AverageLineType.FiveDays));

            // EMA12 = 132/13，EMA26 = 272/27，DIF = 28/351，DEA = 0.2 DIF，MACD = 2 (DIF - DEA)
            var macd = new KLineIndexMacd(Bars(2));
            Assert.Equal(28f / 351, macd.Dif[1], 5);
            Assert.Equal(0.2f * 28 / 351, macd.Dea[1], 5);
            Assert.Equal(1.6f * 28 / 351, macd.Macd[1], 5);

            // RSV 50 然后 75：K 50 → 58.333，D 50 → 52.778，J = 3K - 2D
            var kdj = new KLineIndexKdj(Bars(2));
            Assert.Equal(new[] { 50f, 58.333f }, kdj.K.Select(k => (float)System.Math.Round(k, 3)));
            Assert.Equal(52.778f, kdj.D[1], 3);
            Assert.Equal(69.444f, kdj.J[1], 3);

            // 中轨 10.5，标准差 0.5
            var boll = new KLineIndexBoll(Bars(2));
            Assert.Equal(new[] { 10.5f, 11.5f, 9.5f }, boll.BollLines.Select(line => line[1]));
        }

        [Fact]
        public void ReceivedStatesApplyInOrderAndCollapseToTheLastWhileWaiting()
        {
            var applied = new List<DrawingType>();
            var queue = new ConcurrentReceiveSynchronizationDataQueue(state => applied.Add(state.Type));

            queue.AddOperation(new SynchronizationState { Type = DrawingType.DtKLineState });
            queue.AddOperation(new SynchronizationState { Type = DrawingType.DtTimeSharingState });
            Assert.Equal(new[] { DrawingType.DtKLineState, DrawingType.DtTimeSharingState }, applied);

            applied.Clear();
            // While the work state is held, incoming states are kept back; on release only the
            // newest is applied and the earlier one is dropped.
            queue.SetWorkState(true);
            queue.AddOperation(new SynchronizationState { Type = DrawingType.DtKLineState });
            queue.AddOperation(new SynchronizationState { Type = DrawingType.DtTimeSharingState });
            Assert.Empty(applied);
            queue.SetWorkState(false);
            Assert.Equal(new[] { DrawingType.DtTimeSharingState }, applied);
        }

        [Fact]
        public void SentStatesLeaveInTheOrderTheyCameAndAgainAfterAStop()
        {
            var sent = new BlockingCollection<DrawingType>();
            using (var queue = new ConcurrentSendSynchronizationDataQueue(state => sent.Add(state.Type), 50))
            {
                foreach (var type in new[] { DrawingType.DtKLineState, DrawingType.DtTimeSharingState, DrawingType.DtKLineState })
                {
                    queue.AddOperation(new SynchronizationState { Type = type });
                }

                // order is a lazy query, so each enumeration takes from sent again, waiting up to
                // 5 seconds per item; the later order.First() reads the next state this way.
                var order = Enumerable.Range(0, 3).Select(i => { DrawingType type; Assert.True(sent.TryTake(out type, 5000)); return type; });
                Assert.Equal(new[] { DrawingType.DtKLineState, DrawingType.DtTimeSharingState, DrawingType.DtKLineState }, order.ToArray());

                // 停止后（如讲者停止直播）再加入的状态由新的工作线程发出
                queue.StopWork();
                queue.AddOperation(new SynchronizationState { Type = DrawingType.DtTimeSharingState });
                Assert.Equal(DrawingType.DtTimeSharingState, order.First());
            }
        }

        [Fact]
        public void KLinesReachTheChartsRequestTableOnlyForTheCurrentLoad()
        {
            var server = StandIn.Connect();
            var market = new RequestData();
            var answers = new BlockingCollection<SessionObject<KLineResponse>>();
            market.KLineDataReaded += (s, e) => answers.Add(e.Data);
            var table = new KLineCanvasState();
            table.InitData("600002", (int)KLinePeriod.Daily);

            using (LinkTests.Link(market, 1, server.MarketPort, "行情服务器"))
            {
                // RequestKLine returns the session id that its answer carries, and the table
                // stores requests under that id.
                var stale = market.RequestKLine(new KLineRequest { KCode = "600002", KType = (byte)KLinePeriod.Daily, KNumber = 5 });
                table.AddRequest(stale, new RequestDataState { Position = DataPosition.Current }, true);
                var current = market.RequestKLine(new KLineRequest { KCode = "600002", KType = (byte)KLinePeriod.Weekly, KNumber = 5 });
                table.AddRequest(current, new RequestDataState { Position = DataPosition.Current }, true);

                // The test expects the second Current request to have replaced the first, so only
                // the weekly answer survives, even though InitData named the daily period.
                var accepted = new[] { LinkTests.Next(answers), LinkTests.Next(answers) }.Where(a => table.GetRequest(a.SessionId) != null).ToList();

                Assert.Equal(current, accepted.Single().SessionId);
                Assert.Equal((byte)KLinePeriod.Weekly, accepted.Single().Data.KType);
            }
        }
    }
}
