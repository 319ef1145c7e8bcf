/*
 * Drives the client's Authenticate class through registration, login, logout and password reset
 * and change against the server object from StandIn.Connect. Results are checked through
 * CurrentUser, CachedUser, UserInfoManager and the server's Accounts records. A server refusal
 * reaches the caller as an Exception whose Message is the server's own text, and the tests compare
 * that text exactly. Register is shared with BroadcastRoomTests, and every test uses a different
 * phone number because ValidateUser refuses an account that is already registered.
 */
using System;
using System.Linq;
using System.Threading;
using Privovex.Authentication;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Models.Other;
using Privovex.Utilities;
using Xunit;

namespace Privovex.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// xUnit creates a new AccountTests for every test, so each test gets a fresh Authenticate;
        /// the static Register helper makes its own.
        /// </summary>
        private readonly Authenticate authenticate = new Authenticate();

        /// <summary>
        /// 如注册界面：申请验证码后注册
        /// </summary>
        public static void Register(string account, string password, string nick)
        {
            var server = StandIn.Connect();
            var authenticate = new Authenticate();
            // The steps follow the registration screen: ValidateUser throws for a taken account,
            // then RequestIdentificationCode has the server issue a code.
            authenticate.ValidateUser(account, VerifyType.VerifyType_Mobile);
            authenticate.RequestIdentificationCode(account, VerifyType.VerifyType_Mobile);
            // IssuedCodes, keyed by account, holds the code just requested. Authenticate.Register
            // takes the nickname before the password, the reverse of this helper's parameters.
            authenticate.Register(account, nick, password, server.IssuedCodes[account]);
        }

        [Fact]
        public void RegisterLoginAndReadTheUsersDetail()
        {
            Register("13800000001", "secret", "张三");
            authenticate.Login("13800000001", "secret");

            var userId = CurrentUser.GetInstance.UserId;
            var detail = CachedUser.GetInstance.GetUserInfo(userId);

            Assert.Equal("张三", detail.Nickname);
            Assert.Equal("13800000001", detail.Account);
        }

        [Fact]
        public void TakenNameWrongPasswordAndWrongCodeAreRefusedWithTheServersText()
        {
            Register("13800000002", "secret", "李四");

            var taken = Assert.Throws<Exception>(() => authenticate.ValidateUser("13800000002", VerifyType.VerifyType_Mobile));
            Assert.Equal("该账户已被注册。", taken.Message);
            // "000" is a code this account never requested, so the server refuses it with its
            // code-error text.
            var code = Assert.Throws<Exception>(() => authenticate.Register("13800000003", "王", "x", "000"));
            Assert.Equal("验证码错误。", code.Message);

            var wrong = Assert.Throws<Exception>(() => authenticate.Login("13800000002", "bad"));
            Assert.Equal("用户名或密码错误。", wrong.Message);
            authenticate.Login("13800000002", "secret");
            Assert.Equal("李四", CurrentUser.GetInstance.User.Nickname);
        }

        [Fact]
        public void LogoutEndsTheToken()
        {
            Register("13800000004", "secret", "王五");
            authenticate.Login("13800000004", "secret");
            var userId = CurrentUser.GetInstance.UserId;
            // One successful call before Logout shows the token is accepted, so the later refusal
            // comes from Logout.
            UserInfoManager.GetUserData(new UserIdInfo { UserId = userId });

            authenticate.Logout();

            // Polls up to 50 times, 100 ms apart (about 5 seconds), because the test allows the
            // refusal to arrive some time after Logout returns. The loop stops at the first call
            // that throws.
            Exception refused = null;
            for (var i = 0; i < 50 && refused == null; i++)
            {
                Thread.Sleep(100);
                refused = Record.Exception(() => UserInfoManager.GetUserData(new UserIdInfo { UserId = userId }));
            }
            Assert.Equal("请先登录。", refused.Message);
        }

        [Fact]
        public void ResetAndChangePasswordTakeEffectAtTheNextLogin()
        {
            var server = StandIn.Connect();
            Register("13800000005", "one", "赵六");
            // A second code is requested for the reset and IssuedCodes is read after it, so
            // FindPassword gets the code just issued.
            authenticate.RequestIdentificationCode("13800000005", VerifyType.VerifyType_Mobile);
            authenticate.FindPassword("13800000005", "two", server.IssuedCodes["13800000005"]);
            authenticate.Login("13800000005", "two");

            // 原密码不对：修改被拒绝，调用方得知
            Assert.Throws<Exception>(() => authenticate.ModifyPassword("one", "three"));
            // The account record still holds "two", so the refused change left the password alone.
            Assert.Equal("two", server.Accounts.Single(a => a.Name == "13800000005").Password);
            authenticate.ModifyPassword("two", "three");

            Assert.Throws<Exception>(() => authenticate.Login("13800000005", "two"));
            authenticate.Login("13800000005", "three");
        }
    }
}
