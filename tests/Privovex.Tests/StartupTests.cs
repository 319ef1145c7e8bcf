/*
 * Checks what the client loads at startup and at login against the StandIn server. Tests cover the
 * server list and fixed stock and menu data, subscribed rooms and favourites, the user's own room,
 * and the update check. Assertions mostly read process-wide state such as GlobalData, CurrentUser
 * and CurrentRoomInfo, which the calls under test fill.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Privovex.Authentication;
using Privovex.Client;
using Privovex.DataApi;
using Privovex.DataApi.Broadcast;
using Privovex.DataApi.Forecast;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.General;
using Privovex.DataHub.User;
using Privovex.Models.Broadcast;
using Privovex.Models.Forecast;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Update;
using Xunit;

namespace Privovex.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartLoadsTheServerListAndTheFixedData()
        {
            StandIn.Connect();
            ClientStartup.LoadSystemData();

            foreach (ServerType type in Enum.GetValues(typeof(ServerType)))
            {
                // Every ServerType must have an entry, and each entry must point at the local
                // in-process server.
                Assert.Contains("127.0.0.1", GlobalData.ServerList[type]);
            }
            // The API address in the list must be the one ApiDefines uses for its requests.
            Assert.Equal(GlobalData.ServerList[ServerType.API], ApiDefines.SysVersionConfig);
            Assert.Equal("示例银行", StockHelper.GetStockName("600001"));
            Assert.Equal("沪A", GlobalData.AutoCompleteEntryList.Single(entry => entry.Code == "600001").StockTypeMessage);
            Assert.NotEmpty(GlobalData.MainMenuItems);
        }

        [Fact]
        public void SubscribedRoomsAndFavouritesAreListedForTheLoginThatMadeThem()
        {
            AccountTests.Register("13800000011", "secret", "订阅者");
            new Authenticate().Login("13800000011", "secret");
            var userId = CurrentUser.GetInstance.UserId;
            Room.SubscribeRoom(new SubscribeInfo { RoomId = 7, UserId = userId, Flag = 1 });
            Room.SubscribeRoom(new SubscribeInfo { RoomId = 8, UserId = userId, Flag = 1 });
            // Sending Flag 0 for room 8 after subscribing cancels it, so only room 7 keeps Flag 1.
            Room.SubscribeRoom(new SubscribeInfo { RoomId = 8, UserId = userId, Flag = 0 });
            ForecastManager.FavoriteForecast(new ForecastFavorite { ItemId = 3, UserId = userId, Flag = 1 });

            var query = new RequestTimestampWithUserId { UserId = userId };
            var rooms = Room.GetSubscribedRoomBriefList(query);
            var favorites = ForecastManager.GetFavoriteBriefForecasts(query);

            // Only entries with Flag 1 are compared, so cancelled entries still listed do not
            // affect the result.
            Assert.Equal(new[] { 7 }, rooms.Where(room => room.Flag == 1).Select(room => room.RoomId));
            Assert.Equal(new[] { 3 }, favorites.Where(item => item.Flag == 1).Select(item => item.Itemid));
        }

        [Fact]
        public void LoginLoadsTheUsersOwnRoomOrNone()
        {
            StandIn.Connect();
            int userId;
            var room = BroadcastRoomTests.Owner("13100000001", "我的直播间", out userId);
            // 订阅房间的更新用到 WPF，测试中在那里停下；自己的直播间在它之前加载
            Assert.Throws<FileNotFoundException>(() => ClientStartup.LoadUserData());
            // LoadUserData throws partway through, yet the user's own room has already been stored
            // by then.
            Assert.Equal(room.Id, CurrentRoomInfo.GetInstance.MyRoom.Id);

            // 注销后换一个没有直播间的用户登录：不留上一个用户的直播间
            AccountTests.Register("13100000002", "secret", "无直播间");
            new Authenticate().Login("13100000002", "secret");
            // The second user has no room, so LoadUserData must reset MyRoom to null rather than
            // keep the previous user's room.
            Assert.Throws<FileNotFoundException>(() => ClientStartup.LoadUserData());
            Assert.Null(CurrentRoomInfo.GetInstance.MyRoom);
        }

        [Fact]
        public void UpdateCheckReportsOnlyANewerVersion()
        {
            var server = StandIn.Connect();
            var current = Assembly.GetEntryAssembly().GetName().Version;
            var listener = new StringTraceListener();
            Trace.Listeners.Add(listener);
            try
            {
                server.UpdateManifest = "<update version=\"" + current + "\" />";
                new UpdateUtility().CheckForUpdate();
                Assert.DoesNotContain("发现新版本", listener.Text);

                server.UpdateManifest = "<update version=\"" + new Version(current.Major + 1, 0, 0, 0) + "\" />";
                new UpdateUtility().CheckForUpdate();
                Assert.Contains("发现新版本 " + (current.Major + 1) + ".0.0.0", listener.Text);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Appends all trace output to Text so the test can search it for the update notice.
        /// </summary>
        private class StringTraceListener : TraceListener
        {
            public string Text = "";

            public override void Write(string message)
            {
                Text += message;
            }

            public override void WriteLine(string message)
            {
                Text += message + "\n";
            }
        }
    }
}
