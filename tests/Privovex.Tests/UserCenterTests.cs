/*
 * Tests the user-centre calls against the server: balance, orders, trade and withdrawal records,
 * bank card binding and unbinding, profile and image edits, and password changes. Each test
 * registers and logs in its own account. UserId reads CurrentUser, so every request acts for the
 * most recent login. Refusals from the server reach the test as an Exception whose Message is the
 * server's text, and the tests compare that text directly.
 */
using System;
using System.IO;
using System.Linq;
using Privovex.Authentication;
using Privovex.DataApi.Common;
using Privovex.DataApi.Dashboard;
using Privovex.DataApi.Finance;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Models.Finance;
using Privovex.Models.Other;
using Privovex.Models.User;
using Privovex.Utilities.Common;
using Xunit;

namespace Privovex.Tests
{
    public class UserCenterTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this Authenticate is never shared
        /// between tests.
        /// </summary>
        private readonly Authenticate authenticate = new Authenticate();

        private static int UserId
        {
            get { return CurrentUser.GetInstance.UserId; }
        }

        /// <summary>
        /// 注册并登录，如绑定银行卡界面那样绑定一张卡，返回列出的卡
        /// </summary>
        private BankCarkInfo LoginWithCard(string account)
        {
            AccountTests.Register(account, "secret", "钱七");
            authenticate.Login(account, "secret");
            WithdrawApi.RequestBindBankCard(new RequestBankCardInfo
            {
                UserId = UserId,
                BankId = CommonApi.GetBankInfo().First().Id,
                CityId = CommonApi.GetCityInfo(new IdInfo()).First().Id,
                CardHolder = "钱七",
                CardNumber = "6222" + account,
                Identity = CredentialsType.身份证,
                IdentityNumber = "110101199001011234"
            });
            return Cards().Single();
        }

        private static BankCarkInfo[] Cards()
        {
            int total;
            var cards = WithdrawApi.GetUserBindedBankCardList(new RequestUserInfo { UserId = UserId }, out total);
            // The listing's total must match the number of cards actually returned.
            Assert.Equal(cards.Count, total);
            return cards.ToArray();
        }

        private static void Withdraw(BankCarkInfo card, double amount)
        {
            // Every withdrawal goes to a bank card, selected by the CardId from the listing.
            WithdrawApi.RequestWithdraw(new RequestWithdraw { UserId = UserId, Category = WithdrawMode.银行卡, CardId = card.CardId, Amount = amount });
        }

        private static double Balance()
        {
            return UserInfoManager.GetUserAccountInfo(new UserIdInfo { UserId = UserId }).Balances;
        }

        [Fact]
        public void MyAccountHasABalanceNoPendingOrdersAndPagedTradeRecords()
        {
            var card = LoginWithCard("13900000021");
            // A newly registered account starts with a balance of 1000 and no orders.
            Assert.Equal(1000, Balance());
            Assert.Empty(WealthPlanManager.GetOrderSummaryInfo(new UserIdInfo { UserId = UserId }));
            Withdraw(card, 10);
            Withdraw(card, 20);
            Withdraw(card, 30);

            int total;
            // Withdrawals of 10, 20 and 30 with a page size of 2 leave one record on page 2, the
            // 10, so trade records are listed newest first.
            var page = WithdrawApi.GetTradeRecords(new QueryUserCondition { UserId = UserId, PageSize = 2, PageIndex = 2 }, out total);

            Assert.Equal(3, total);
            Assert.Equal(10, page.Single().TradeAmount);
            Assert.Equal(CashMode.提现, page[0].Category);
            Assert.Equal(CashDirection.支出, page[0].Forward);
        }

        [Fact]
        public void AWithdrawalLowersTheBalanceIsListedAndOneAboveTheBalanceIsRefused()
        {
            var card = LoginWithCard("13900000022");
            Withdraw(card, 100);

            // 1000 minus the 100 withdrawn gives 900, and the withdrawal also appears as a trade
            // record.
            Assert.Equal(900, Balance());
            int total;
            var record = WithdrawApi.GetWithdrawRecords(new RequestUserInfo { UserId = UserId }, out total).Single();
            Assert.Equal(100, record.DrawAmount);
            Assert.Equal(card.CardNumber, record.CardNumber);
            // A new withdrawal is listed as pending review.
            Assert.Equal(VerifyWithdrawingStatus.审核中, record.Status);
            Assert.Equal(100, WithdrawApi.GetTradeRecords(new QueryUserCondition { UserId = UserId }, out total).Single().TradeAmount);

            // Asking for 901 against a balance of 900 is refused, and the balance stays unchanged.
            var refused = Assert.Throws<Exception>(() => Withdraw(card, 901));
            Assert.Equal("余额不足。", refused.Message);
            Assert.Equal(900, Balance());
        }

        [Fact]
        public void ACardIsBoundListedAndUnbound()
        {
            var card = LoginWithCard("13900000023");
            Assert.Equal("中国工商银行", card.Bank);
            Assert.Equal("622213900000023", card.CardNumber);
            Assert.Equal("钱七", card.CardHolder);

            // After unbinding, the card is gone from the list, and a second unbind of the same id
            // is refused.
            WithdrawApi.RequestUnbindBankCard(new RequestUnbindBankCardInfo { UserId = UserId, CardId = card.CardId });

            Assert.Empty(Cards());
            var again = Assert.Throws<Exception>(() => WithdrawApi.RequestUnbindBankCard(new RequestUnbindBankCardInfo { UserId = UserId, CardId = card.CardId }));
            Assert.Equal("该银行卡不存在。", again.Message);
        }

        [Fact]
        public void TheProfileAndImagesAreEditedAndReadBack()
        {
            AccountTests.Register("13900000024", "secret", "孙八");
            authenticate.Login("13900000024", "secret");
            // 251, 255, 191 编码为 "+/+/"：检验上传时的 URL 编码
            var image = new byte[] { 251, 255, 191 };

            UserInfoManager.UpdateUserBaseInfo(new RequestUserBaseInfo
            {
                UserId = UserId, Nickname = "孙小八", Sex = (int)SexType.女, Email = "sun@example.com", Introduction = "价值投资"
            });
            // Both images are sent URL-encoded. The stored head and background values are file
            // paths whose bytes, read back below, equal the uploaded bytes.
            var head = UserInfoManager.UpdateUserHeadImage(new RequestUserHeadInfo { UserId = UserId, Image = ImageHelper.GetUrlEncodeImage(image) });
            var background = UserInfoManager.UpdateUserBackgroundImage(new RequestUserHeadInfo { UserId = UserId, Image = ImageHelper.GetUrlEncodeImage(new byte[] { 1, 2 }) });

            var data = UserInfoManager.GetUserData(new UserIdInfo { UserId = UserId });
            Assert.Equal("孙小八", data.Nickname);
            Assert.Equal(SexType.女, data.Sex);
            Assert.Equal("sun@example.com", data.Email);
            Assert.Equal("价值投资", data.Introduction);
            Assert.Equal(head.HeadImage, data.HeadImage);
            Assert.Equal(image, File.ReadAllBytes(data.HeadImage));
            Assert.Equal(background.BackgroundHeadImage, data.BgHeadImage);
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(data.BgHeadImage));
        }

        [Fact]
        public void ThePasswordIsChangedAndAWrongCurrentPasswordIsRefused()
        {
            AccountTests.Register("13900000025", "old", "周九");
            authenticate.Login("13900000025", "old");

            // A wrong current password is refused before anything changes; the correct one then
            // succeeds.
            var wrong = Assert.Throws<Exception>(() => UserInfoManager.UpdateUserPassword(
                new RequestChangingPassword { UserId = UserId, OldPassword = "bad", NewPassword = "new" }));
            Assert.Equal("原密码错误。", wrong.Message);
            UserInfoManager.UpdateUserPassword(new RequestChangingPassword { UserId = UserId, OldPassword = "old", NewPassword = "new" });

            // After the change the old password no longer logs in and the new one does.
            Assert.Equal("用户名或密码错误。", Assert.Throws<Exception>(() => authenticate.Login("13900000025", "old")).Message);
            authenticate.Login("13900000025", "new");
        }
    }
}
