/*
 * Exercises the client's message features end to end against the ApiServer held by StandIn:
 * comment and praise notices, replies, room chat over live TCP links, and private letters. Each
 * test calls StandIn.Connect, registers its own accounts, seeds data directly through
 * StandIn.Server, and then logs in, so CurrentUser decides whose messages are fetched. Helpers
 * wrap registration, login, paged fetching, linking a RequestData object to the live port, and
 * capturing navigation messages. CurrentUser, RequestDataLive.GetInstance,
 * MessageManager.GetInstance and Messenger.Default are process-wide. The order of the Login and
 * Link calls inside a test therefore decides which user's view is being checked.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using Privovex.AsyncTcp;
using Privovex.Authentication;
using Privovex.ChatRoom;
using Privovex.DataApi.Message;
using Privovex.DataHub.User;
using Privovex.Message.Others;
using Privovex.Message.ViewModels;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Message;
using Privovex.Models.Other;
using PrivovexServer;
using Xunit;

namespace Privovex.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// Registers with the fixed password "secret" and returns the server's Account found by
        /// name. Single requires exactly one account with that name, so account names must be
        /// unique across every test in the process.
        /// </summary>
        private static Account NewUser(string account, string nick)
        {
            AccountTests.Register(account, "secret", nick);
            return StandIn.Server.Accounts.Single(a => a.Name == account);
        }

        /// <summary>
        /// Changes CurrentUser, which Received reads, so the most recent Login before a fetch
        /// decides whose inbox is listed.
        /// </summary>
        private static void Login(Account user)
        {
            new Authenticate().Login(user.Name, "secret");
        }

        /// <summary>
        /// Fetches one page of 15 items for the logged-in user and then runs SplitRelateInfos on
        /// the same list. The assertions on MainTopic and QuoteComment read the list only after
        /// that step. With 16 items, page 1 returns 15 and page 2 returns 1.
        /// </summary>
        private static List<CommentInfo> Received(MessageViewType type, int pageIndex, out int total)
        {
            var query = new RequestUserInfo { PageIndex = pageIndex, PageSize = 15, UserId = CurrentUser.GetInstance.UserId };
            var list = CommentMessageManager.GetCommentMessageList(query, type, out total);
            CommentMessageListViewModel.SplitRelateInfos(list);
            return list;
        }

        /// <summary>
        /// The caller receives a ConnectionManager and disposes it with a using block, so the link
        /// lasts only for that block.
        /// </summary>
        private static ConnectionManager Link(RequestDataBase requestData, Account user)
        {
            // RequestDataLive.GetInstance 可能还记着上一个测试的连接
            requestData.Connected = false;
            return LinkTests.Link(requestData, user.Id, StandIn.Server.LivePort, "直播服务器");
        }

        /// <summary>
        /// 如 GoToOriginalTopicCommand：记下发出的三级导航消息
        /// </summary>
        private static string[] Route(CommentInfo info)
        {
            // Collects every MainViewNavigateMessage sent while GoToOriginalTopic runs. A fresh
            // recipient object lets exactly this registration be removed afterwards, so later
            // tests do not keep adding to this list.
            var sent = new List<MainViewNavigateMessage>();
            var recipient = new object();
            Messenger.Default.Register<MainViewNavigateMessage>(recipient, sent.Add);
            CommentMessageListViewModel.GoToOriginalTopic(info);
            Messenger.Default.Unregister(recipient);
            // Navigation is nested three deep: the sent message's State is a NavigateMessage, its
            // State is another NavigateMessage, and that one's State holds the topic id. Single
            // fails if the call sent no message or more than one.
            var dashboard = (NavigateMessage)sent.Single().State;
            var detail = (NavigateMessage)dashboard.State;
            // Returns the three target views and the id as text, for example MyTopic, 操盘建议,
            // 操盘建议详情, 9001 in the first test.
            return new[] { sent[0].TargetView, dashboard.TargetView, detail.TargetView, detail.State.ToString() };
        }

        [Fact]
        public void CommentsAndPraisesOnMyTopicAreListedFifteenAPageWithTheTopicSplitOut()
        {
            StandIn.Connect();
            var fan = NewUser("13700000001", "粉丝");
            var owner = NewUser("13700000002", "分析师");
            // Seeds one comment more than the page size of 15, all from fan on topic 9001 owned by
            // owner.
            for (int i = 1; i <= 16; i++)
            {
                // The topic text contains a CRLF; the listing's MainTopic.Content is asserted
                // below without it.
                StandIn.Server.AddComment((int)CommentSource.操盘建议, 9001, owner.Id, "看多\r\n大盘", fan, "第" + i + "条");
            }
            StandIn.Server.AddPraise((int)CommentSource.操盘建议, 9001, owner.Id, "看多\r\n大盘", fan);
            Login(owner);

            int total;
            // The newest comment comes first: page 1 starts with the 16th, and page 2 holds only
            // the 1st.
            var first = Received(MessageViewType.Comment, 1, out total);
            Assert.Equal(16, total);
            Assert.Equal(15, first.Count);
            Assert.Equal("第16条", first[0].Content);
            Assert.Equal("粉丝", first[0].Nickname);
            Assert.Equal("看多大盘", first[0].MainTopic.Content);
            Assert.Equal(9001, first[0].MainTopic.PId);
            Assert.Null(first[0].QuoteComment);
            Assert.Equal("第1条", Received(MessageViewType.Comment, 2, out total).Single().Content);

            // The praise is listed under the Praise view and not among the comments, so the total
            // of 16 above counts comments only.
            var praise = Received(MessageViewType.Praise, 1, out total).Single();
            Assert.Equal(CommentReplyType.攒, praise.Type);
            Assert.Equal("看多大盘", praise.MainTopic.Content);
            // A comment on the logged-in user's own topic routes to MyTopic first.
            Assert.Equal(new[] { "MyTopic", "操盘建议", "操盘建议详情", "9001" }, Route(first[0]));
            // 没有原帖的项不转到任何地方
            CommentMessageListViewModel.GoToOriginalTopic(new CommentInfo { Category = CommentSource.操盘建议 });
        }

        [Fact]
        public void AReplyReachesTheRepliedUserQuotingHisCommentAndLeadsToThePlan()
        {
            StandIn.Connect();
            var fan = NewUser("13700000011", "投资者");
            var owner = NewUser("13700000012", "理财师");
            // AddComment returns the new comment's id, which the owner's listing must show.
            var id = StandIn.Server.AddComment((int)CommentSource.财富计划, 9002, owner.Id, "稳健计划", fan, "收益如何？");
            Login(owner);
            int total;
            var comment = Received(MessageViewType.Comment, 1, out total).Single();
            Assert.Equal(id, comment.Id);

            // 如 ReplyCommentWindow 为 CommentMessageListViewModel.OnReply 提交的回复
            CommentMessageManager.ReplyComment(new CommentReply
            {
                UserId = owner.Id, CommentSource = comment.Category, ReplyType = ReplyType.Comment,
                IdToBeReplied = comment.Id, PIdToBeReplied = comment.PId, Content = "年化百分之八"
            });
            // The owner's own reply does not add an item to the owner's comment list.
            Assert.Single(Received(MessageViewType.Comment, 1, out total));

            // After switching the login to fan, the reply appears in fan's list because fan wrote
            // the replied comment.
            Login(fan);
            var reply = Received(MessageViewType.Comment, 1, out total).Single();
            Assert.Equal("年化百分之八", reply.Content);
            Assert.Equal("理财师", reply.Nickname);
            Assert.Equal(CommentReplyType.回复, reply.Type);
            Assert.Equal("投资者", reply.NicknameToBeReplied);
            Assert.Equal("稳健计划", reply.MainTopic.Content);
            Assert.Equal("收益如何？", reply.QuoteComment.Content);
            // From the fan's side the route starts at TopicDetail, unlike the MyTopic route of the
            // topic owner in the first test.
            Assert.Equal(new[] { "TopicDetail", "财富计划", "财富计划详情", "9002" }, Route(reply));
            // Replying to an id that does not exist fails with an Exception carrying the server's
            // message text.
            Assert.Equal("要回复的评论不存在。", Assert.Throws<Exception>(() =>
                CommentMessageManager.ReplyComment(new CommentReply { IdToBeReplied = -1, Content = "x" })).Message);
        }

        [Fact]
        public void RoomChatSentThroughTheViewModelReachesTheOtherMemberAndTheHistoryIsInTimeOrder()
        {
            StandIn.Connect();
            var speaker = NewUser("13700000021", "主持");
            var member = NewUser("13700000022", "观众");
            var latecomer = NewUser("13700000023", "晚到");
            var live = RequestDataLive.GetInstance;
            var other = new RequestDataLive();
            var late = new RequestDataLive();
            // These blocking collections hand events from the link threads to the test thread;
            // LinkTests.Next takes the next item from them.
            var joined = new BlockingCollection<ChatInfoList>();
            var chats = new BlockingCollection<ChatInfo>();
            var history = new BlockingCollection<ChatInfoList>();
            EventHandler<GenericEventArgs<ChatInfoList>> onJoined = (s, e) => joined.Add(e.Data);
            live.ReceivedRoomChatListHandler += onJoined;
            other.ReceivedRoomChatListHandler += onJoined;
            other.ReceivedChatInfoHandler += (s, e) => chats.Add(e.Data.chart_records.Single());
            late.ReceivedRoomChatListHandler += (s, e) => history.Add(e.Data);
            var chatRoom = new ChatRoomViewModel();

            using (Link(live, speaker))
            using (Link(other, member))
            using (Link(late, latecomer))
            {
                live.OperateRoom(OperateRoomType.Join, 7001, "");
                other.OperateRoom(OperateRoomType.Join, 7001, "");
                // Both joins must be answered with a room chat list before anything is sent, so
                // the member is already in the room when the first message goes out.
                LinkTests.Next(joined);
                LinkTests.Next(joined);
                // onJoined is removed from live before EnterRoom, so room chat lists raised on
                // live afterwards do not add to joined.
                live.ReceivedRoomChatListHandler -= onJoined;
                chatRoom.EnterRoom();

                // An empty message is refused with false. A non-empty one returns true and reaches
                // the other member as a single chat record.
                Assert.False(chatRoom.SendMessage(""));
                Assert.True(chatRoom.SendMessage("开始了"));
                var chat = LinkTests.Next(chats);
                Assert.Equal("开始了", chat.chatMsg);
                Assert.Equal("主持", chat.nickName);
                // Keeps the two messages' send times apart; the ordering assertions below depend
                // on that.
                Thread.Sleep(20);
                other.Chat("好的");
                // The view model's list fills asynchronously, so the test polls for up to 10
                // seconds until both its own message and the member's are present.
                Assert.True(SpinWait.SpinUntil(() => chatRoom.ChatMessages.Count == 2, 10000));
                Assert.Equal(new[] { "开始了", "好的" }, chatRoom.ChatMessages.Select(m => m.Message.Content));
                chatRoom.Dispose();

                late.OperateRoom(OperateRoomType.Join, 7001, "");
                var records = LinkTests.Next(history);
                // Reversing the received history before SortChats shows that SortChats restores
                // time order whatever order the records arrive in.
                records.chart_records.Reverse();
                Assert.Equal(new[] { "主持", "观众" }, ChatRoomViewModel.SortChats(records).Select(m => m.Message.NickName));
            }
        }

        [Fact]
        public void LettersMakeAConversationWithUnreadCountsAndWaitForAnOfflineReceiver()
        {
            StandIn.Connect();
            var friend = NewUser("13700000031", "好友");
            var away = NewUser("13700000032", "离线");
            var me = NewUser("13700000033", "本人");
            Login(me);
            var manager = MessageManager.GetInstance;
            // Clear empties conversations left in the shared singleton by earlier tests, so
            // Conversations.First and Last below refer only to the two opened here.
            manager.Clear();
            var deltas = new List<int>();
            EventHandler<GenericEventArgs<int>> onChange = (s, e) => deltas.Add(e.Data);
            manager.ChangeUnreadMessageAmountHandler += onChange;
            var friendLive = new RequestDataLive();
            var letters = new BlockingCollection<LetterDownward>();
            friendLive.LetterReaded += (s, e) => letters.Add(e.Data);

            using (Link(RequestDataLive.GetInstance, me))
            using (Link(friendLive, friend))
            {
                // away has no link at this point; this letter is checked at the end, once away
                // connects.
                manager.SendLetter(manager.OpenConversation(new ChatSceneInfo { Id = away.Id, Title = "离线" }), "在吗");
                // friend is linked, so this letter arrives at once through friendLive's
                // LetterReaded.
                manager.SendLetter(manager.OpenConversation(new ChatSceneInfo { Id = friend.Id, Title = "好友" }), "你好");
                var letter = LinkTests.Next(letters);
                Assert.Equal(me.Id.ToString(), letter.FromId);
                Assert.Equal("你好", letter.Messages.Content);
                Assert.Equal("本人", letter.Messages.UsersName);

                // The reply's AddTime is one second ahead of now, which places it after 你好 in the
                // conversation's message list.
                friendLive.RequestLetter(friend.Id, me.Id, new EntityMmsChatInfo { Content = "你也好", UsersId = friend.Id, UsersName = "好友", AddTime = DateTimeOffset.Now.ToUnixTimeMilliseconds() + 1000 });
                // The incoming letter raises the unread total asynchronously, so the test polls
                // for it.
                Assert.True(SpinWait.SpinUntil(() => manager.UnreadMessageAmount == 1, 10000));
                // The conversation with the latest activity is first, and the one with away is
                // last.
                var conversation = manager.Conversations.First();
                Assert.Equal(friend.Id, conversation.ChatToUserId);
                Assert.Equal(new[] { "你好", "你也好" }, conversation.MessageList.Select(m => m.Content));
                Assert.Equal(1, conversation.UnreadMessageAmount);
                Assert.Equal("离线", manager.Conversations.Last().Title);

                // Marking the conversation through UpDate brings the total back to 0. The handler
                // therefore saw +1 and then -1.
                manager.UpdateConversation(conversation, MessageOperationType.UpDate);
                Assert.Equal(0, manager.UnreadMessageAmount);
                Assert.Equal(new[] { 1, -1 }, deltas);
            }
            // Detached so later changes to the shared manager do not append to this test's list.
            manager.ChangeUnreadMessageAmountHandler -= onChange;

            var awayLive = new RequestDataLive();
            var kept = new BlockingCollection<LetterDownward>();
            awayLive.LetterReaded += (s, e) => kept.Add(e.Data);
            // Linking away after me's link has been disposed delivers the letter sent earlier,
            // while away was offline.
            using (Link(awayLive, away))
            {
                Assert.Equal("在吗", LinkTests.Next(kept).Messages.Content);
            }
        }
    }
}
