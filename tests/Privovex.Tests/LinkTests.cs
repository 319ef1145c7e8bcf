/*
 * Drives the client's TCP links to the StandIn server's live and market ports, and to a raw
 * TcpListener. It checks room joining, chat delivery and history, K-line replies matched by
 * session id, and frame decoding across split and joined reads. Link is the shared way to open a
 * connection: it prepares the request object, builds a ConnectionManager on a new AsyncTcpClient,
 * and blocks until Connected turns true. Events raised on link threads go into
 * BlockingCollections, and Next takes from them within Wait, so a lost message fails the test
 * instead of hanging.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Privovex.AsyncTcp;
using Privovex.Authentication;
using Privovex.DataHub.User;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using PrivovexServer;
using Xunit;

namespace Privovex.Tests
{
    public class LinkTests
    {
        /// <summary>
        /// Shared limit for Link's connect wait and for Next.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// 如程序登录后一样，为用户建立一条连接并等它连上
        /// </summary>
        internal static ConnectionManager Link(RequestDataBase requestData, int userId, int port, string name)
        {
            // 如注销时一样，上一条连接的状态不留给这一条
            requestData.Connected = false;
            // The user id and the new client are set on requestData before the ConnectionManager
            // is built from them.
            requestData.LoginUserId = userId;
            requestData.TcpClient = new AsyncTcpClient("127.0.0.1:" + port);
            var manager = new ConnectionManager(requestData, requestData.TcpClient, requestData.Analysis, name);
            // Connected was reset above, so only this new connection can make it true within Wait.
            Assert.True(SpinWait.SpinUntil(() => requestData.Connected, Wait));
            return manager;
        }

        private static int NewUser(string account, string nick)
        {
            // NewUser always registers, so each account in this class must be used only once.
            AccountTests.Register(account, "secret", nick);
            new Authenticate().Login(account, "secret");
            return CurrentUser.GetInstance.UserId;
        }

        internal static T Next<T>(BlockingCollection<T> received)
        {
            T item;
            Assert.True(received.TryTake(out item, Wait), "没有收到");
            return item;
        }

        [Fact]
        public void JoiningARoomIsAnsweredAndTheMemberIsListed()
        {
            var server = StandIn.Connect();
            var userId = NewUser("13800000021", "进房者");
            var live = new RequestDataLive();
            var answers = new BlockingCollection<LiveSessionManagement>();
            var users = new BlockingCollection<OnlineUsers>();
            live.EnterRoomHandler += (s, e) => answers.Add(e.Data);
            live.UpdateUserListHandler += (s, e) => users.Add(e.Data);

            using (Link(live, userId, server.LivePort, "直播服务器"))
            {
                // Joining room 501 produces a Code 0 answer through EnterRoomHandler and a member
                // list through UpdateUserListHandler that holds only this user.
                live.OperateRoom(OperateRoomType.请求进入直播间, 501, "");

                Assert.Equal(0, Next(answers).Code);
                Assert.Equal("进房者", Next(users).line_users.Single().nickname);
            }
        }

        [Fact]
        public void AChatMessageReachesTheOtherMemberAndStaysInTheHistory()
        {
            var server = StandIn.Connect();
            var speaker = new RequestDataLive();
            var listener = new RequestDataLive();
            var latecomer = new RequestDataLive();
            var chats = new BlockingCollection<ChatInfoList>();
            var history = new BlockingCollection<ChatInfoList>();
            listener.ReceivedChatInfoHandler += (s, e) => chats.Add(e.Data);
            latecomer.ReceivedRoomChatListHandler += (s, e) => history.Add(e.Data);
            // Both joins must be answered before the chat is sent, so the listener is surely in
            // the room when the message goes out.
            var joined = new CountdownEvent(2);
            speaker.EnterRoomHandler += (s, e) => joined.Signal();
            listener.EnterRoomHandler += (s, e) => joined.Signal();

            // Three users on three live links. The latecomer joins only after the chat, so it can
            // receive the message as history.
            using (Link(speaker, NewUser("13800000022", "主讲"), server.LivePort, "直播服务器"))
            using (Link(listener, NewUser("13800000023", "听众"), server.LivePort, "直播服务器"))
            using (Link(latecomer, NewUser("13800000024", "迟到"), server.LivePort, "直播服务器"))
            {
                speaker.OperateRoom(OperateRoomType.Join, 502, "");
                listener.OperateRoom(OperateRoomType.Join, 502, "");
                Assert.True(joined.Wait(Wait));
                speaker.Chat("大家好");

                // The listener receives exactly one record, carrying the speaker's nickname.
                var chat = Next(chats).chart_records.Single();
                Assert.Equal("大家好", chat.chatMsg);
                Assert.Equal("主讲", chat.nickName);

                latecomer.OperateRoom(OperateRoomType.Join, 502, "");
                Assert.Equal("大家好", Next(history).chart_records.Single().chatMsg);
            }
        }

        [Fact]
        public void KLinesComeBackUnderTheirRequestsSessionId()
        {
            var server = StandIn.Connect();
            var market = new RequestData();
            var answers = new BlockingCollection<SessionObject<KLineResponse>>();
            market.KLineDataReaded += (s, e) => answers.Add(e.Data);
            var realtime = new BlockingCollection<RealtimeKLineInfo>();
            market.RealtimeKLineDataReaded += (s, e) => realtime.Add(e.Data);

            using (Link(market, 1, server.MarketPort, "行情服务器"))
            {
                // Two requests on one link get different session ids. Their answers may arrive in
                // either order, so each answer is matched by SessionId.
                var daily = market.RequestKLine(new KLineRequest { KCode = "600001", KType = (byte)KLinePeriod.Daily, KNumber = 10, MarketType = 1 });
                var fiveMinutes = market.RequestKLine(new KLineRequest { KCode = "600001", KType = (byte)KLinePeriod.Min5, KNumber = 48, MarketType = 1 });

                var first = Next(answers);
                var second = Next(answers);
                var byDay = first.SessionId == daily ? first : second;
                var byFive = first.SessionId == fiveMinutes ? first : second;
                Assert.NotEqual(daily, fiveMinutes);
                Assert.Equal(10, byDay.Data.KLineData.Count);
                // For both periods, the last K-line's price must equal the close of the server's
                // last trading day for that stock.
                var lastDay = server.MarketStocks["600001"].Days.Last();
                Assert.Equal(lastDay.Close, byDay.Data.KLineData.Last().LastPrice);
                Assert.Equal(48, byFive.Data.KLineData.Count);
                Assert.Equal(lastDay.Close, byFive.Data.KLineData.Last().LastPrice);
                // 当前K线的实时推送：服务器的类型名，图表按它找回周期
                var pushes = new[] { Next(realtime), Next(realtime) };
                // The two pushes can arrive in either order, so their type names are sorted before
                // comparing. Both carry the last day's close.
                Assert.Equal(new[] { "5m", "day" }, pushes.Select(p => p.Type).OrderBy(t => t));
                Assert.All(pushes, p => Assert.Equal(lastDay.Close, p.KLineData.Close));
            }
        }

        [Fact]
        public void AnUnknownCodeIsAnsweredEmptyAndTheMarketLinkStillAnswers()
        {
            var server = StandIn.Connect();
            var market = new RequestData();
            var answers = new BlockingCollection<SessionObject<KLineResponse>>();
            market.KLineDataReaded += (s, e) => answers.Add(e.Data);

            using (Link(market, 1, server.MarketPort, "行情服务器"))
            {
                market.RequestKLine(new KLineRequest { KCode = "600999", KType = (byte)KLinePeriod.Daily, KNumber = 10, MarketType = 1 });
                // The server has no stock under this code, so the answer carries an empty K-line
                // list instead of no answer.
                Assert.Empty(Next(answers).Data.KLineData);

                // A second request on the same link still gets its ten K-lines, so the empty
                // answer did not break the link.
                market.RequestKLine(new KLineRequest { KCode = "600001", KType = (byte)KLinePeriod.Daily, KNumber = 10, MarketType = 1 });
                Assert.Equal(10, Next(answers).Data.KLineData.Count);
            }
        }

        [Fact]
        public void AFrameSplitOverTwoReadsTwoFramesInOneReadAndAFrameAfterABadOneAllDecode()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // Link.
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            var market = new RequestData();
            var sessions = new BlockingCollection<int>();
            market.KLineDataReaded += (s, e) => sessions.Add(e.Data.SessionId);
            // A K-line response body built with the server's Body writer. Frame wraps it with the
            // kind, the response marker and a session id.
            var body = new Body().Put((byte)1).Str16("600001").Put((byte)6).Put(0).ToArray();
            Func<int, byte[]> frame = session => PrivovexServer.Link.Frame(ApiServer.KLineKind, ApiServer.Response, session, body);

            using (Link(market, 1, ((IPEndPoint)peer.LocalEndpoint).Port, "行情服务器"))
            using (var socket = peer.AcceptTcpClient())
            {
                var stream = socket.GetStream();
                // Frame 11 is written as its first 10 bytes, then a pause, then the rest, so the
                // client must keep a partial frame between reads.
                var split = frame(11);
                stream.Write(split, 0, 10);
                Thread.Sleep(500);
                stream.Write(split, 10, split.Length - 10);
                // Frames 12 and 13 go out in one write, so a single read may hold both and the
                // client must separate them.
                var both = frame(12).Concat(frame(13)).ToArray();
                stream.Write(both, 0, both.Length);

                Assert.Equal(new[] { 11, 12, 13 }, new[] { Next(sessions), Next(sessions), Next(sessions) });

                // 起始标识不符的包被丢弃，之后的包照常解出
                var bad = frame(14);
                // Zeroing the first byte breaks frame 14's start marker, so it must be dropped
                // while frame 15 still decodes.
                bad[0] = 0;
                stream.Write(bad, 0, bad.Length);
                Thread.Sleep(500);
                // Writes split.Length bytes. This relies on every frame here having the same
                // length, since they share one body.
                stream.Write(frame(15), 0, split.Length);
                Assert.Equal(15, Next(sessions));
            }
            // Stopped after the using blocks have ended the link and the accepted socket.
            peer.Stop();
        }
    }
}
