/*
 * Exercises the live-room client against the server from StandIn.Connect: Room handles listing and
 * editing, RoomManager and RequestDataLive handle entering, CourseManager handles courses, and
 * PlaybackFileSaverService with PlaybackHelper handle recorded playback; kicking, broadcast
 * timing, replay notices and subscriptions are covered too. Each test registers its own accounts
 * with distinct numbers and logs in. The most recent login decides which user CurrentUser holds,
 * and so whose rights later calls use. Live traffic goes over LinkTests.Link connections to the
 * server's LivePort or MarketPort, and pushes are collected into BlockingCollections read by
 * LinkTests.Next, or awaited with SpinWait for up to 10 seconds. Room.Id serves courses,
 * subscriptions and listings, while RoomId serves joining, praising and other live operations.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Privovex.AsyncTcp;
using Privovex.Authentication;
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.ViewModels;
using Privovex.BroadcastRoom.ViewModels.Course;
using Privovex.DataApi.Broadcast;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.User;
using Privovex.Models;
using Privovex.Models.Broadcast;
using Privovex.Models.Other;
using Privovex.Models.Playback;
using Privovex.Services;
using Privovex.Utilities.Common;
using Xunit;

namespace Privovex.Tests
{
    public class BroadcastRoomTests
    {
        /// <summary>
        /// 注册、登录并创建（或修改）自己的直播间，如直播间设置界面
        /// </summary>
        internal static RoomDetail Owner(string account, string title, out int userId)
        {
            // The nickname takes the account from index 9: for "13400000001", Substring(9) is
            // "01", giving the 房主01 that the listing test expects as SpeakerName.
            AccountTests.Register(account, "secret", "房主" + account.Substring(9));
            // Owner leaves this user logged in, so a test that creates a second owner must log the
            // first back in before acting as him.
            userId = Login(account);
            // CreateRoomStepTwo returns a list and the room is its first item; CreateUserId makes
            // it this user's room.
            return Room.CreateRoomStepTwo(new RoomBaseInfo { Title = title, Description = "简介", CreateUserId = userId, RoomHeadImage = "" })[0];
        }

        private static int Login(string account)
        {
            // Every test account is registered with the password "secret", which this helper
            // depends on.
            new Authenticate().Login(account, "secret");
            return CurrentUser.GetInstance.UserId;
        }

        private static ConnectionManager Link(RequestDataBase requestData, int userId, bool live = true)
        {
            return LinkTests.Link(requestData, userId, live ? StandIn.Server.LivePort : StandIn.Server.MarketPort, "服务器");
        }

        [Fact]
        public void RoomsOneForEachOwnerAreListedAPageAtATime()
        {
            StandIn.Connect();
            int total, ownerId;
            // The count is taken first because rooms made by other tests are listed too, so the
            // assertions measure from whatever total already existed.
            Room.GetRooms(new RequestRooms { TagCode = "0401", PageSize = 20 }, out total);
            var first = Owner("13400000001", "早盘", out ownerId);
            Owner("13400000002", "午盘", out ownerId);
            // The second Owner call logged in 13400000002, so the first owner is logged back in
            // and the edit runs as the room's creator.
            Login("13400000001");
            // RoomBaseInfo(first) starts from the existing room, so this call edits it, keeping
            // its Id, instead of making a third room.
            var edited = Room.CreateRoomStepTwo(new RoomBaseInfo(first) { Title = "早盘精讲", RoomHeadImage = "" })[0];

            int after;
            // With PageSize 1, PageIndex total + 1 asks for the room just after the earlier ones.
            // If 3 rooms existed, page 4 is expected to be the first room made here, now titled
            // 早盘精讲. The test therefore expects rooms listed oldest first and pages counted from 1.
            var page = Room.GetRooms(new RequestRooms { TagCode = "0401", PageIndex = total + 1, PageSize = 1 }, out after);
            Assert.Equal(total + 2, after);
            Assert.Equal(first.Id, edited.Id);
            Assert.Equal("早盘精讲", page.Single().Title);
            Assert.Equal("房主01", page.Single().SpeakerName);
            Assert.NotEqual(page.Single().Id, page.Single().RoomId);
            Assert.Equal(edited.Id, Room.GetMyRoom(new UserIdInfo { UserId = edited.CreateUserId }).Single().Id);
        }

        [Fact]
        public void EnteringARoomIsAnsweredAndRoomManagerKeepsItsPushesAndPraise()
        {
            StandIn.Connect();
            int userId;
            var room = Owner("13400000011", "进房", out userId);
            var live = RequestDataLive.GetInstance;
            var manager = new RoomManager();
            // 应答交给 RoomManager 后会显示房间界面，测试中没有界面：只看应答
            var answers = new BlockingCollection<LiveSessionManagement>();
            EventHandler<Models.EventArg.GenericEventArgs<LiveSessionManagement>> onAnswer = (s, e) => answers.Add(e.Data);
            live.EnterRoomHandler += onAnswer;
            // RoomManager's handlers are wired to the live object's events, so Users, RoomInfo and
            // ChatList are filled by the pushes that follow entering.
            live.UpdateUserListHandler += manager.OnUpdateUserList;
            live.RoomInfoHandler += manager.OnGetRoomInfo;
            live.ReceivedRoomChatListHandler += manager.OnGetChatList;
            var play = new BroadcastPlayViewModel();
            live.RaisePraiseHandler += play.OnRaisePraise;

            using (Link(live, userId))
            {
                manager.RequestEnterRoom(room);
                Assert.Equal(0, LinkTests.Next(answers).Code);
                // The user list, room info and chat list arrive as separate pushes after the
                // answer, so the test waits for all three.
                Assert.True(SpinWait.SpinUntil(() => manager.Users != null && manager.RoomInfo != null && manager.ChatList != null, 10000));
                Assert.Equal(room.RoomId, live.RoomId);
                Assert.Equal(101, manager.Users.line_users.Single(u => u.account == userId).status);
                Assert.Equal(0, manager.RoomInfo.curr_lecturer);
                Assert.Empty(manager.ChatList.chart_records);

                live.PraiseOrShareRoom(RoomShareType.赞, room.RoomId);
                // One praise must be seen both by the play view model, through RaisePraiseHandler,
                // and in the manager's RoomInfo.
                Assert.True(SpinWait.SpinUntil(() => play.PraiseCount == 1 && manager.RoomInfo.praises == 1, 10000));
                live.OperateRoom(OperateRoomType.Leave, room.RoomId, "");
            }
            // The handlers are removed because live comes from RequestDataLive.GetInstance rather
            // than a new object, and it would otherwise keep calling this test's manager and view
            // model.
            live.EnterRoomHandler -= onAnswer;
            live.UpdateUserListHandler -= manager.OnUpdateUserList;
            live.RoomInfoHandler -= manager.OnGetRoomInfo;
            live.ReceivedRoomChatListHandler -= manager.OnGetChatList;
            live.RaisePraiseHandler -= play.OnRaisePraise;
            // The praise is kept after leaving and shows in the room listing; userId is reused
            // here only as the out total.
            Assert.Equal(1, Room.GetRooms(new RequestRooms { PageSize = 100 }, out userId).Single(r => r.Id == room.Id).Praises);
        }

        [Fact]
        public void CoursesAreAddedAndEditedOnlyInTheOwnersRoomAndListedByCategory()
        {
            StandIn.Connect();
            int ownerId, otherId;
            var room = Owner("13400000021", "课程", out ownerId);
            // UpdateCourse adds a new CourseInfo and also saves changes to a listed course, as the
            // later edit of premium shows.
            Action<CourseInfo> save = CourseManager.UpdateCourse;
            save(new CourseInfo { RoomId = room.Id, Title = "入门", Category = CourseCategory.免费, Introduce = "基础" });
            save(new CourseInfo { RoomId = room.Id, Title = "进阶", Category = CourseCategory.精品, Price = 9, Introduce = "提高" });
            Func<CourseCategory, int, System.Collections.Generic.List<CourseDetail>> list = (category, size) =>
            {
                int total;
                return CourseManager.GetCourseList(new RequestCurseList { RoomId = room.Id, PageSize = size, Query = new QueryCurseCondition { Category = (int)category } }, out total);
            };

            // With PageSize 1, the 全部 category gives one page of one course, the first one added.
            Assert.Equal(new[] { "入门" }, list(CourseCategory.全部, 1).Select(c => c.Title));
            var premium = list(CourseCategory.收费精品, 4).Single();
            premium.Title = "进阶课";
            // premium came from the list and keeps its identity, so this save changes that course
            // rather than adding one; 默认 then lists both in the order they were added.
            save(premium);
            Assert.Equal(new[] { "入门", "进阶课" }, list(CourseCategory.默认, 4).Select(c => c.Title));

            // 在课程详情里改了又取消：列表中的课程不变
            var listed = new CourseViewModel(premium);
            // Activated gives an editing CurrentCourseViewModel; after a change and a cancel, the
            // listed view model keeps its Title, so edits do not reach it until saved.
            var manage = new CourseManageViewModel();
            manage.Activated(listed);
            manage.CurrentCourseViewModel.Title = "未保存";
            manage.CancelCommand.Execute(null);
            Assert.Equal("进阶课", listed.Title);

            // Owner logs in the new account, so the next saves run as a user who does not own the
            // room. Both editing the existing course and adding a new one there are refused.
            Owner("13400000022", "别人", out otherId);
            Assert.Equal("只能管理自己直播间的课程。", Assert.Throws<Exception>(() => save(premium)).Message);
            Assert.Equal("只能管理自己直播间的课程。", Assert.Throws<Exception>(() => save(new CourseInfo { RoomId = room.Id, Title = "冒名" })).Message);
        }

        [Fact]
        public void ARecordingIsReadBackAndReplayedIntoTheRoomInOrderAndCanBeStopped()
        {
            StandIn.Connect();
            int speakerId, listenerId;
            var room = Owner("13400000031", "回放", out speakerId);
            AccountTests.Register("13400000032", "secret", "听众");
            listenerId = Login("13400000032");
            var saver = PlaybackFileSaverService.GetInstance;
            saver.BeginRecording();
            // Each write follows a 300 ms sleep, so the entries fall about 300, 600 and 900 ms
            // into the recording. Count 1, 2 and 3 let the receiver check the order.
            foreach (var count in new[] { 1, 2, 3 })
            {
                Thread.Sleep(300);
                var detail = new SynchronizationDetail { Code = "600001", Count = count, Details = "{}" };
                saver.WriteSynchronousData(Encoding.UTF8.GetBytes(HandleJson.SerializeJson(detail)), Synchronization.SynchronizationDetail);
            }
            saver.FinishRecording();
            // The ticks give each run its own folder name; the folder is deleted at the end of the
            // test.
            var name = "test" + DateTime.Now.Ticks;
            Assert.True(saver.CreatePlaybackFolder(name));
            saver.CopyFileToPlaybackDirectory();
            saver.DeleteTempRecordedFiles();
            // Points at the .ind and .dat files under FinalDataFileNameWithoutExt, the copies made
            // just above.
            var file = new RecordedFileViewModel { FileName = name, IndexFilePath = saver.FinalDataFileNameWithoutExt + ".ind", DataFilePath = saver.FinalDataFileNameWithoutExt + ".dat" };
            CurrentRoomInfo.GetInstance.ActiveRoom = room;
            var speakerLive = new RequestDataLive();
            var listenerLive = new RequestDataLive();
            var listenerData = new RequestData();
            var received = new BlockingCollection<int>();
            var times = new ConcurrentQueue<DateTime>();
            // Each arrival records its time and its count; the times are used to check that the
            // replay kept the recorded pacing.
            listenerData.SynchronizationDataReaded += (s, e) => { times.Enqueue(DateTime.Now); received.Add(e.Data1.SynchronizationCount); };

            // Speaker and listener each have a live link. The speaker's market link uses
            // RequestData.GetInstance, while the listener's uses listenerData, whose event
            // collects what is replayed.
            using (Link(speakerLive, speakerId))
            using (Link(listenerLive, listenerId))
            using (Link(RequestData.GetInstance, speakerId, false))
            using (Link(listenerData, listenerId, false))
            {
                speakerLive.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                listenerLive.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                // Waits until the server shows both links in the room, so the replay cannot start
                // before the listener is a member.
                Assert.True(SpinWait.SpinUntil(() => StandIn.Server.Links.Count(l => l.RoomId == room.RoomId) == 2, 10000));
                var finished = new ManualResetEventSlim();
                var helper = new PlaybackHelper(file);
                helper.PlayingFinished += (s, e) => finished.Set();
                var began = DateTime.Now;
                helper.Start();

                Assert.Equal(new[] { 1, 2, 3 }, new[] { LinkTests.Next(received), LinkTests.Next(received), LinkTests.Next(received) });
                // 记录用了约 900 毫秒，回放不会早于记录的时刻发出（落后时才追赶）
                var last = times.ToArray()[2] - began;
                // The third entry was written about 900 ms in. A 750 ms bound leaves 150 ms of
                // slack but still fails if everything is sent at once.
                Assert.True(last > TimeSpan.FromMilliseconds(750), last.ToString());
                Assert.True(finished.Wait(10000));
                // A second helper on the same file is started and stopped at once; IsRunning must
                // be false straight after Stop.
                var stopped = new PlaybackHelper(file);
                stopped.Start();
                stopped.Stop();
                Assert.False(stopped.IsRunning);
            }
            CurrentRoomInfo.GetInstance.ActiveRoom = null;
            // Removes the playback folder with both files.
            Directory.Delete(Path.GetDirectoryName(file.IndexFilePath), true);
        }

        [Fact]
        public void TheOwnerKicksAMemberOutAndTheAudienceIsToldToRemoveHim()
        {
            StandIn.Connect();
            int ownerId, viewerId;
            var room = Owner("13400000041", "踢人", out ownerId);
            AccountTests.Register("13400000042", "secret", "捣乱");
            viewerId = Login("13400000042");
            var owner = new RequestDataLive();
            var viewer = new RequestDataLive();
            var ownerLists = new BlockingCollection<AudienceUserInfo>();
            var viewerLists = new BlockingCollection<AudienceUserInfo>();
            // Each user-list push is flattened into single users, so Next returns one user at a
            // time.
            owner.UpdateUserListHandler += (s, e) => e.Data.line_users.ForEach(ownerLists.Add);
            viewer.UpdateUserListHandler += (s, e) => e.Data.line_users.ForEach(viewerLists.Add);

            using (Link(owner, ownerId))
            using (Link(viewer, viewerId))
            {
                owner.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                Assert.Equal(101, LinkTests.Next(ownerLists).status);
                viewer.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                // Once the viewer has joined, each list has received two users. Both lists are
                // drained next so that only the kick's updates remain.
                Assert.True(SpinWait.SpinUntil(() => viewerLists.Count == 2 && ownerLists.Count == 2, 10000));
                // The single | runs both TryTake calls on every pass, emptying both queues
                // together.
                while (viewerLists.TryTake(out _) | ownerLists.TryTake(out _))
                {
                }

                // The viewer tries to kick the owner first. The test expects this to do nothing:
                // the owner's next update concerns the viewer, and the owner alone stays in the
                // room.
                viewer.RequestKickPlayer(ownerId);
                owner.RequestKickPlayer(viewerId);
                var kicked = LinkTests.Next(ownerLists);
                Assert.Equal(new long[] { viewerId, 110 }, new long[] { kicked.account, kicked.status });
                // The kicked viewer is also told of his own removal.
                Assert.Equal(viewerId, LinkTests.Next(viewerLists).account);
                Assert.Equal(new[] { ownerId }, StandIn.Server.Links.Where(l => l.RoomId == room.RoomId).Select(l => l.UserId));
            }
        }

        [Fact]
        public void ListenersAreToldHowLongTheBroadcastHasRunWhenItStartsAndWhenTheyJoinDuringIt()
        {
            StandIn.Connect();
            int speakerId, listenerId;
            var room = Owner("13200000001", "计时", out speakerId);
            AccountTests.Register("13200000002", "secret", "听众");
            listenerId = Login("13200000002");
            var speaker = new RequestDataLive();
            var listener = new RequestDataLive();
            var times = new BlockingCollection<BroadcastRoomTimeInfo>();
            listener.PlayTimeHandler += (s, e) => times.Add(e.Data);

            using (Link(speaker, speakerId))
            using (Link(listener, listenerId))
            {
                speaker.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                listener.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                Assert.True(SpinWait.SpinUntil(() => StandIn.Server.Links.Count(l => l.RoomId == room.RoomId) == 2, 10000));
                // DataInit starts the broadcast, and the listener's first time notice is expected
                // to read zero.
                speaker.OperateBroadcast(OperateBroadcastType.DataInit, null);
                var started = LinkTests.Next(times);
                // After 1.1 seconds the listener joins again during the broadcast. The notice then
                // must read at least 1 second, so the time counts from the start rather than from
                // the join.
                Thread.Sleep(1100);
                listener.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                var joined = LinkTests.Next(times);

                Assert.Equal(new long[] { room.RoomId, room.RoomId }, new[] { started.RoomId, joined.RoomId });
                Assert.Equal(TimeSpan.Zero, TimeSpan.Parse(started.Time));
                Assert.True(TimeSpan.Parse(joined.Time) >= TimeSpan.FromSeconds(1), joined.Time);
            }
        }

        [Fact]
        public void MembersAlreadyInTheRoomAreToldToListenWhenTheOwnerStartsAReplay()
        {
            StandIn.Connect();
            int ownerId, listenerId;
            var room = Owner("13200000011", "重播", out ownerId);
            AccountTests.Register("13200000012", "secret", "老听众");
            listenerId = Login("13200000012");
            var owner = new RequestDataLive();
            var listener = new RequestDataLive();
            var ownerNotices = new BlockingCollection<ResponseOperateLive>();
            var listenerNotices = new BlockingCollection<ResponseOperateLive>();
            // PlayControlHandler carries JSON in e.Data.Json, which is deserialized here into
            // ResponseOperateLive.
            owner.PlayControlHandler += (s, e) => ownerNotices.Add(HandleJson.DeserializeJson<ResponseOperateLive>(e.Data.Json));
            listener.PlayControlHandler += (s, e) => listenerNotices.Add(HandleJson.DeserializeJson<ResponseOperateLive>(e.Data.Json));

            using (Link(owner, ownerId))
            using (Link(listener, listenerId))
            {
                owner.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                listener.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                Assert.True(SpinWait.SpinUntil(() => StandIn.Server.Links.Count(l => l.RoomId == room.RoomId) == 2, 10000));
                // Starting a replay with 直播间回放 sends two different notices: the listener already
                // in the room gets Speaker with the owner as operatorId, while the owner gets
                // Play.
                owner.OperateBroadcast(OperateBroadcastType.直播间回放, null);

                var heard = LinkTests.Next(listenerNotices);
                Assert.Equal(new long[] { (int)OperateBroadcastType.Speaker, ownerId }, new[] { heard.active, heard.operatorId });
                Assert.Equal((int)OperateBroadcastType.Play, LinkTests.Next(ownerNotices).active);
            }
        }

        [Fact]
        public void ASubscribedRoomIsInTheSubscribedListAndCountedUntilUnsubscribed()
        {
            StandIn.Connect();
            int ownerId, fanId, total;
            var room = Owner("13400000051", "订阅", out ownerId);
            AccountTests.Register("13400000052", "secret", "粉丝");
            fanId = Login("13400000052");
            // The subscriber count comes from StatisticalData[0] of the room in the full listing;
            // total is only the required out value.
            Func<int> subscribers = () => Room.GetRooms(new RequestRooms { PageSize = 100 }, out total).Single(r => r.Id == room.Id).StatisticalData[0].Subscriptions;
            // Single shows that the room stays in the fan's subscribed list after unsubscribing,
            // with Flag 0, rather than leaving it.
            Func<int> flag = () => Room.GetSubscribedRoomBriefList(new RequestTimestampWithUserId { UserId = fanId }).Single(r => r.RoomId == room.Id).Flag;

            // Flag 1 subscribes and 0 unsubscribes, and the count follows: 1, then 0.
            Room.SubscribeRoom(new SubscribeInfo { UserId = fanId, RoomId = room.Id, Flag = 1 });
            Assert.Equal(new[] { 1, 1 }, new[] { flag(), subscribers() });
            Room.SubscribeRoom(new SubscribeInfo { UserId = fanId, RoomId = room.Id, Flag = 0 });
            Assert.Equal(new[] { 0, 0 }, new[] { flag(), subscribers() });
        }
    }
}
