/*
 * Tests publishing, listing, commenting, praising, deleting and favouriting forecasts. It also
 * supplies the Login helper that the other test classes share. Login registers an account only
 * when the StandIn server's account list lacks it, then logs in with a fixed password and returns
 * CurrentUser's id, so every later call acts as the last user logged in. Publish sends a forecast
 * and reads it back from the author's list by title to get its Id.
 */
using System;
using System.Linq;
using Privovex.Authentication;
using Privovex.DataApi.Forecast;
using Privovex.DataApi.Message;
using Privovex.DataHub.User;
using Privovex.Models.Forecast;
using Privovex.Models.Message;
using Privovex.Models.Other;
using Xunit;

namespace Privovex.Tests
{
    public class ForecastTests
    {
        /// <summary>
        /// 没有该账户时先注册，再登录
        /// </summary>
        internal static int Login(string account, string nick)
        {
            // The server's Accounts are checked on every call so a test can log in again as an
            // account it already used without registering it a second time.
            if (StandIn.Connect().Accounts.All(a => a.Name != account))
            {
                AccountTests.Register(account, "secret", nick);
            }
            new Authenticate().Login(account, "secret");
            return CurrentUser.GetInstance.UserId;
        }

        private static int Publish(int userId, string title)
        {
            ForecastManager.PublishForecast(new PublishedForecast { UserId = userId, Title = title, Content = "%3Cdiv%3E%E7%9C%8B%E5%A5%BD%3C%2Fdiv%3E", Stocks = "600001" });
            // The lookup is by title, so titles must be unique per author.
            return ForecastManager.GetPublishedForecastList(new RequestUserInfo { UserId = userId }).First(f => f.Title == title).Id;
        }

        [Fact]
        public void PublishedForecastsAreFoundInMineAndAllAcrossAPageBoundary()
        {
            var userId = Login("13600000001", "分析师");
            // Eleven forecasts with PageSize 10 leave one forecast on page 2.
            for (var i = 1; i <= 11; i++)
            {
                Publish(userId, "建议" + i);
            }

            var mine = new RequestUserInfo { UserId = userId, PageSize = 10, PageIndex = 2 };
            Assert.Equal(11, ForecastManager.GetPublishedForecastCount(mine));
            // The list is newest first, so page 2 holds the first forecast published.
            Assert.Equal("建议1", ForecastManager.GetPublishedForecastList(mine).Single().Title);
            var all = new RequestInfoList { TagCode = "0204", PageSize = 10, PageIndex = 1 };
            // The all-forecast count includes other authors, so it is only a lower bound. The
            // newest is still expected first.
            Assert.True(ForecastManager.GetForecastCount(all) >= 11);
            var first = ForecastManager.GetForecasts(all).First();
            Assert.Equal("建议11", first.Title);
            // The content is sent URL-encoded, and the listing is expected to give plain text
            // drawn from it as the Abstract.
            Assert.Equal("看好", first.Abstract);
        }

        [Fact]
        public void CommentsAndRepliesAreListedPraisesCountedAndOnlyTheAuthorDeletes()
        {
            var authorId = Login("13600000002", "作者");
            var id = Publish(authorId, "待评论");
            // From here CurrentUser is the reader, who comments and praises.
            Login("13600000003", "读者");
            ForecastManager.CommentForecast(new SubmittedForecastComment { Id = id, UserId = CurrentUser.GetInstance.UserId, Content = "有道理" });
            // Two identical praise calls both count, which gives Praises 2 below.
            ForecastManager.PraiseOrShareForecast(new ForecastPraiseOrShare { Id = id, Category = 1, UserId = CurrentUser.GetInstance.UserId });
            ForecastManager.PraiseOrShareForecast(new ForecastPraiseOrShare { Id = id, Category = 1, UserId = CurrentUser.GetInstance.UserId });
            // While logged in as the reader, deleting the author's forecast is refused.
            Assert.Equal("只能删除自己发布的操盘建议。", Assert.Throws<Exception>(() => ForecastManager.DeleteForecast(id)).Message);

            Login("13600000002", "作者");
            var comment = ForecastManager.GetForecastComments(new RequestForecastComments { ForecastId = id }).Single();
            CommentMessageManager.ReplyComment(new CommentReply
            {
                UserId = authorId, CommentSource = CommentSource.操盘建议, ReplyType = ReplyType.回复评论,
                IdToBeReplied = comment.Id, PIdToBeReplied = comment.PId, Content = "谢谢"
            });

            var query = new RequestForecastComments { ForecastId = id };
            // The comment and the reply make two. The reply comes first and names the reader it
            // answers.
            Assert.Equal(2, ForecastManager.GetForecastCommentCount(query));
            var reply = ForecastManager.GetForecastComments(query).First();
            Assert.Equal("谢谢", reply.Content);
            Assert.Equal("读者", reply.NicknameToBeReplied);
            var forecast = ForecastManager.GetForecast(id);
            Assert.Equal(2, forecast.Praises);
            // Reviews counts both the comment and the reply.
            Assert.Equal(2, forecast.Reviews);

            // As the author, the delete succeeds, and the forecast can no longer be read.
            ForecastManager.DeleteForecast(id);
            Assert.Equal("该操盘建议不存在。", Assert.Throws<Exception>(() => ForecastManager.GetForecast(id)).Message);
        }

        [Fact]
        public void TheFavouritesListFollowsFavouriteAndUnfavourite()
        {
            var authorId = Login("13600000004", "作者二");
            var id = Publish(authorId, "可收藏");
            var readerId = Login("13600000005", "收藏者");
            var favorites = new RequestUserInfo { UserId = readerId };

            // Flag 1 adds the forecast to favourites and Flag 0 removes it. Each change shows in
            // both the reader's favourite count and the forecast's own Favorites counter.
            ForecastManager.FavoriteForecast(new ForecastFavorite { ItemId = id, UserId = readerId, Category = 2, Flag = 1 });
            Assert.Equal(1, ForecastManager.GetForecastFavoriteCount(favorites));
            Assert.Equal(1, ForecastManager.GetFavoriteForecasts(favorites).Single(f => f.Id == id).Favorites);

            ForecastManager.FavoriteForecast(new ForecastFavorite { ItemId = id, UserId = readerId, Category = 2, Flag = 0 });
            Assert.Equal(0, ForecastManager.GetForecastFavoriteCount(favorites));
            Assert.Equal(0, ForecastManager.GetForecast(id).Favorites);
        }
    }
}
