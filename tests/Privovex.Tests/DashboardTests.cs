/*
 * Exercises wealth-plan features against the StandIn server: publishing and paged listing,
 * comments and replies, paid orders and their summary, adviser certification, pausing and
 * deleting, recommended dealings from a live room, and the course a user's room carries while a
 * broadcast runs. Each test logs in through ForecastTests.Login, so the current user changes with
 * every Login call, and later calls act as whoever logged in last. Plans are created through
 * Publish, which reads the new plan back from the author's own list to get its Id and SchemeNumber
 * for the later queries.
 */
using System;
using System.Linq;
using System.Threading;
using Privovex.AsyncTcp;
using Privovex.Authentication;
using Privovex.DataApi.Broadcast;
using Privovex.DataApi.Dashboard;
using Privovex.DataApi.Message;
using Privovex.DataApi.User;
using Privovex.Dashboard.ViewModels.WealthPlan.WealthPlanDetails;
using Privovex.DataHub.User;
using Privovex.Models;
using Privovex.Models.Broadcast;
using Privovex.Models.Dashboard;
using Privovex.Models.Message;
using Privovex.Models.Other;
using Privovex.Models.User;
using Privovex.Utilities.Common;
using Xunit;

namespace Privovex.Tests
{
    public class DashboardTests
    {
        /// <summary>
        /// 如发布财富计划界面那样发布，返回列出的计划
        /// </summary>
        private static WealthPlanInfo Publish(int userId, string title, int property = 0, float price = 0)
        {
            // StartDay is today's midnight as a Unix value. Stocks is a comma-separated pair of
            // codes, which the details test expects back split and in the same order.
            WealthPlanManager.UpdateWealthPlan(new WealthPlanBaseInfo
            {
                Title = title, StartDay = Time.DateTimeToUnixLong(DateTime.Now.Date), Periods = 30, Property = property, Price = price,
                Stocks = "600001,000001", Reasons = "低估", ExpectProfit = 12, MakerId = userId
            });
            int total;
            // The plan is found by title, so titles must be unique per author. The author's list
            // comes newest first, as the paging test shows, so the plan just published is on the
            // first page.
            return WealthPlanManager.GetMyWealthPlans(new QueryUserCondition { UserId = userId }, out total).First(p => p.Title == title);
        }

        [Fact]
        public void APublishedPlanIsListedUnderMineAndAllAcrossAPageBoundaryWithItsStocksPriced()
        {
            var userId = ForecastTests.Login("13500000001", "理财师");
            // Twenty-one plans with a page size of 20 leave exactly one plan on page 2, which
            // tests the page boundary.
            for (var i = 1; i <= 21; i++)
            {
                Publish(userId, "计划" + i);
            }

            int total;
            var mine = WealthPlanManager.GetMyWealthPlans(new QueryUserCondition { UserId = userId, PageSize = 20, PageIndex = 2 }, out total);
            Assert.Equal(21, total);
            // The list is newest first. Page 1 holds 计划21 down to 计划2, so the single item on page
            // 2 is the first plan published.
            Assert.Equal("计划1", mine.Single().Title);
            var all = WealthPlanManager.GetWealthPlanList(new RequestWealthPlanList { PageSize = 20, PageIndex = 1 }, out total);
            // Other tests publish to the same server, so the global total is only a lower bound.
            // The first entry is still expected to be this test's last plan.
            Assert.True(total >= 21);
            Assert.Equal("计划21", all.First().Title);
            Assert.Equal(12, all.First().ExpectProfit);

            // Details are fetched by scheme number, and each listed stock comes back priced from
            // the server's market data.
            var details = WealthPlanManager.GetWealthPlanDetails(new QueryWealthPlanDetails { UserId = userId, SchemeNumber = all.First().SchemeNumber });
            Assert.Equal(new[] { "600001", "000001" }, details.StocksInfo.Select(s => s.Code));
            // Both prices must be present because the percentage change divides by the previous
            // close. For a last price of 11 against a previous close of 10, that gives (11 − 10) /
            // 10 × 100 = 10.
            Assert.True(details.StocksInfo.All(s => s.LastPrice > 0 && s.LastClosePrice > 0));
            // 涨幅按昨收计算
            Assert.Equal(10, new StockDetail(new StockInfoOfPlan { Code = "600001", LastClosePrice = 10, LastPrice = 11 }).Scope);
        }

        [Fact]
        public void ACommentAndAReplyAreListed()
        {
            var authorId = ForecastTests.Login("13500000002", "计划作者");
            var plan = Publish(authorId, "可评论的计划");
            // Logging in as the reader makes CurrentUser the commenter, so the comment is recorded
            // under the reader's id.
            ForecastTests.Login("13500000003", "计划读者");
            WealthPlanManager.CommentWealthPlan(new SubmittedWealthPlanComment { Id = plan.Id, UserId = CurrentUser.GetInstance.UserId, Content = "不错" });

            // The author logs in again so the reply is made as the author. The comment's Id and
            // PId tell the reply what it answers.
            ForecastTests.Login("13500000002", "计划作者");
            int total;
            var comment = WealthPlanManager.GetWealthPlanComments(new QueryWealthPlanComment { Id = plan.Id }, out total).Single();
            CommentMessageManager.ReplyComment(new CommentReply
            {
                UserId = authorId, CommentSource = CommentSource.财富计划, ReplyType = ReplyType.PComment,
                IdToBeReplied = comment.Id, PIdToBeReplied = comment.PId, Content = "谢谢"
            });

            // The reply counts toward the total. Newest comes first, so the reply sits at index 0
            // and names the reader it answers, and the original comment follows with the reader as
            // its author.
            var comments = WealthPlanManager.GetWealthPlanComments(new QueryWealthPlanComment { Id = plan.Id }, out total);
            Assert.Equal(2, total);
            Assert.Equal("谢谢", comments[0].Content);
            Assert.Equal("计划读者", comments[0].NicknameToBeReplied);
            Assert.Equal("不错", comments[1].Content);
            Assert.Equal("计划读者", comments[1].UserInfo[0].Nickname);
        }

        [Fact]
        public void BuyRecordsAndOrdersArePagedTheSummaryCountsEachOrderOnceAndTheBuyerIsSubscribed()
        {
            var sellerId = ForecastTests.Login("13500000004", "卖方");
            // Property 1 and Price 10 make a paid plan, so each order costs 10.
            var plan = Publish(sellerId, "收费计划", 1, 10);
            var buyerId = ForecastTests.Login("13500000005", "买方");
            // All eleven orders come from the same buyer and are placed directly by
            // StandIn.Server.
            for (var i = 0; i < 11; i++)
            {
                StandIn.Server.PlaceOrder(buyerId, plan.Id);
            }
            int total;
            // The bought plan appears once in the buyer's own list despite the eleven orders.
            Assert.Equal("收费计划", WealthPlanManager.GetMyWealthPlans(new QueryUserCondition { UserId = buyerId }, out total).Single().Title);

            // The seller logs back in so the buy records and orders are read as the seller.
            ForecastTests.Login("13500000004", "卖方");
            // The query is the scheme number serialized as JSON inside the common condition. With
            // 11 records, Single on page 2 holds only if the default page size is 10, since 10 + 1
            // = 11.
            var query = new QueryCommonCondition { Query = HandleJson.SerializeJson(new RecommendedDealingQuery(plan.SchemeNumber)), PageIndex = 2 };
            var record = WealthPlanManager.GetWealthPlanBuyRecords(query, out total).Single();
            Assert.Equal(11, total);
            Assert.Equal("买方", record.UserInfo[0].Nickname);
            // One record's TotalCost is a single order's price of 10.
            Assert.Equal(10, record.TotalCost);

            // PageSize 10 and PageIndex 2 leave the eleventh order alone on page 2, and it belongs
            // to the buyer.
            var orders = WealthPlanManager.GetMyPlanOrders(new QueryUserCondition { UserId = sellerId, PageSize = 10, PageIndex = 2 }, out total);
            Assert.Equal(11, total);
            Assert.Equal(buyerId, orders.Single().UserInfo[0].UserId);
            // The summary has a single NewOrder row that counts each order once: 11 orders, and 11
            // × 10 = 110 in total cost.
            var summary = WealthPlanManager.GetOrderSummaryInfo(new UserIdInfo { UserId = sellerId }).Single();
            Assert.Equal(OrderSummaryType.NewOrder, summary.OrderSummaryType);
            Assert.Equal(11, summary.Quantity);
            Assert.Equal(110, summary.TotalCost);
        }

        [Fact]
        public void ACertificationIsSubmittedAndReadBackAndAnIncompleteOneIsRefused()
        {
            var userId = ForecastTests.Login("13500000006", "投顾");
            // A new user has no certification, so the list comes back empty rather than null.
            Assert.Empty(UserInfoManager.GetUserCertificationInfo(new UserIdInfo { UserId = userId }));

            var info = new UserCertificationInfo { UserId = userId, Realname = "王五", IdCard = "110101199001011234", Agency = "示例证券" };
            // Without a certificate number the update is refused through a negative Flag, not an
            // exception.
            Assert.True(UserInfoManager.UpdateUserCertificationInfo(info).Flag < 0);
            info.CertificateNumber = "S0001";
            // Once the number is set, the same object is accepted with Flag 1.
            Assert.Equal(1, UserInfoManager.UpdateUserCertificationInfo(info).Flag);

            var result = UserInfoManager.GetUserCertificationInfo(new UserIdInfo { UserId = userId }).Single();
            Assert.Equal("王五", result.Realname);
            Assert.Equal("S0001", result.CertificateNumber);
            Assert.Equal("示例证券", result.Agency);
            // A freshly accepted certification reads back with AuditFlag 0.
            Assert.Equal(0, result.AuditFlag);
        }

        [Fact]
        public void MyPlanIsPausedThenOpenedOnlyByItsAuthorAndDeleted()
        {
            var authorId = ForecastTests.Login("13500000007", "管理者");
            var plan = Publish(authorId, "可管理的计划");
            // Status 0 pauses the plan and Status 1 reopens it. Status -1, used at the end,
            // deletes it.
            WealthPlanManager.ManageWealthPlan(new ManageWealthPlanInfo { UserId = authorId, Id = plan.Id, Status = 0 });
            Assert.Equal(0, WealthPlanManager.GetWealthPlan(new IdInfo { Id = plan.Id }).Single().Status);
            WealthPlanManager.ManageWealthPlan(new ManageWealthPlanInfo { UserId = authorId, Id = plan.Id, Status = 1 });
            Assert.Equal(1, WealthPlanManager.GetWealthPlan(new IdInfo { Id = plan.Id }).Single().Status);

            var otherId = ForecastTests.Login("13500000008", "旁人");
            // The request carries the other user's id, and the refusal is an exception whose
            // message is compared exactly.
            var refused = Assert.Throws<Exception>(() => WealthPlanManager.ManageWealthPlan(new ManageWealthPlanInfo { UserId = otherId, Id = plan.Id, Status = -1 }));
            Assert.Equal("只能管理自己的财富计划。", refused.Message);

            // The author logs back in before deleting. After Status -1 the plan is gone, and
            // reading it throws.
            ForecastTests.Login("13500000007", "管理者");
            WealthPlanManager.ManageWealthPlan(new ManageWealthPlanInfo { UserId = authorId, Id = plan.Id, Status = -1 });
            Assert.Equal("该财富计划不存在。", Assert.Throws<Exception>(() => WealthPlanManager.GetWealthPlan(new IdInfo { Id = plan.Id })).Message);
        }
        [Fact]
        public void ADealingRecommendedInTheRoomIsListedUnderEachOpenPlanOfTheCaller()
        {
            var callerId = ForecastTests.Login("13500000021", "喊单者");
            // 直播间的喊单窗口不带方案编号
            var dealing = new SubmittedRecommendedDealing { RoomId = 1, Stocks = "600001", Reasons = "放量", CallerId = callerId };
            // The caller has no plan yet, so the recommendation is refused.
            Assert.Equal("您没有开通的财富计划，不能喊单。", Assert.Throws<Exception>(() => WealthPlanManager.RecommendDealing(dealing)).Message);

            // One open plan and one paused plan. The single recommendation is then recorded only
            // under the open one.
            var open = Publish(callerId, "开通的计划");
            var paused = Publish(callerId, "暂停的计划");
            WealthPlanManager.ManageWealthPlan(new ManageWealthPlanInfo { UserId = callerId, Id = paused.Id, Status = 0 });
            WealthPlanManager.RecommendDealing(dealing);
            // history reads a plan's recommended dealings by its scheme number, serialized as
            // JSON, taking the first page of ten.
            Func<WealthPlanInfo, System.Collections.Generic.List<RecommendedDealing>> history = plan =>
            {
                int total;
                return WealthPlanManager.GetRecommendedDealings(new QueryCommonCondition
                {
                    Query = HandleJson.SerializeJson(new RecommendedDealingQuery(plan.SchemeNumber)), PageIndex = 1, PageSize = 10
                }, out total);
            };
            Assert.Equal("600001", history(open).Single().StockCode);
            Assert.Empty(history(paused));
        }

        [Fact]
        public void MyRoomCarriesTheRunningCourseWhileItRuns()
        {
            StandIn.Connect();
            int userId;
            var room = BroadcastRoomTests.Owner("13500000022", "开课的直播间", out userId);
            CourseManager.UpdateCourse(new CourseInfo { RoomId = room.Id, Title = "早盘", Category = CourseCategory.免费, Introduce = "基础" });
            int total;
            // The room has only this course, so a one-item page returns it together with its Id.
            var course = CourseManager.GetCourseList(new RequestCurseList { RoomId = room.Id, PageSize = 1, Query = new QueryCurseCondition() }, out total).Single();
            // running re-reads the owner's room from the server on every call, so the spin waits
            // see changes caused by the live link.
            Func<CourseDetail> running = () => Room.GetMyRoom(new UserIdInfo { UserId = userId }).Single().CourseInfo;
            var live = RequestDataLive.GetInstance;
            // Link opens the live connection as the room owner, and the connection's lifetime ends
            // with the using block.
            using (LinkTests.Link(live, userId, StandIn.Server.LivePort, "直播服务器"))
            {
                live.OperateRoom(OperateRoomType.Join, room.RoomId, "");
                // DataInit with the course Id starts the broadcast. The room then carries that
                // course, which is polled for up to ten seconds.
                live.OperateBroadcast(OperateBroadcastType.DataInit, course.Id);
                Assert.True(SpinWait.SpinUntil(() => running() != null, 10000));
                Assert.Equal(course.Id, running().Id);
                // UserOutBrocast ends the broadcast, after which the room must carry no course.
                live.OperateBroadcast(OperateBroadcastType.UserOutBrocast, null);
                Assert.True(SpinWait.SpinUntil(() => running() == null, 10000));
                live.OperateRoom(OperateRoomType.Leave, room.RoomId, "");
            }
        }
    }
}
