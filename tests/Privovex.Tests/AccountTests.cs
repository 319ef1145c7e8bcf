using System;
using System.Linq;
using Privovex.DataApi;
using Privovex.DataApi.HttpRequest;
using Privovex.DataApi.System;
using Privovex.DataApi.User;
using Privovex.DataHub.User;
using Privovex.Models.GlobalDefines;
using Privovex.Models.User;
using Xunit;

namespace Privovex.Tests
{
    public class AccountTests
    {
        private static void Register(string account, string password, string nick)
        {
            var server = StandIn.Connect();
            GenericApi.RequestData(ApiDefines.GetIdentificationCode, new RequestValidate { AccountName = account });
            GenericApi.RequestData(ApiDefines.SubmitAccountInfo, new RegisterInfo
            {
                AccountName = account, Password = password, NickName = nick,
                IdentificationCode = server.IssuedCodes[account]
            });
        }

        private static UserBaseInfo Login(string account, string password)
        {
            var user = UserInfoManager.Login(new RegisterBaseInfo { DeviceId = "PC", AccountName = account, Password = password });
            CurrentUser.GetInstance.LoginUser(user);
            HttpHelper.Token = user.Token;
            return user;
        }

        [Fact]
        public void ServerListNamesEveryServerOnThisMachine()
        {
            StandIn.Connect();
            var list = SystemServices.GetServerList(true).ToList();
            foreach (var name in new[] { ServerType.API, ServerType.Update, ServerType.Media, ServerType.LIVE })
            {
                Assert.Contains("127.0.0.1", list.Single(c => (ServerType)Enum.Parse(typeof(ServerType), c.Key) == name).Value);
            }
        }

        [Fact]
        public void RegisterLoginAndReadTheUsersDetail()
        {
            Register("13800000001", "secret", "张三");
            var user = Login("13800000001", "secret");

            var detail = CachedUser.GetInstance.GetUserInfo(user.UserId);

            Assert.Equal("张三", detail.Nickname);
            Assert.Equal(user.UserId, CurrentUser.GetInstance.UserId);
        }

        [Fact]
        public void TakenNameWrongPasswordAndWrongCodeAreRefusedWithTheServersText()
        {
            Register("13800000002", "secret", "李四");

            var taken = Assert.Throws<Exception>(() => GenericApi.RequestData(ApiDefines.VerifyAccount, new RequestValidate { AccountName = "13800000002" }));
            Assert.Equal("该账户已被注册。", taken.Message);
            GenericApi.RequestData(ApiDefines.VerifyAccount, new RequestValidate { AccountName = "13800000099" });

            var wrong = Assert.Throws<Exception>(() => Login("13800000002", "bad"));
            Assert.Equal("用户名或密码错误。", wrong.Message);

            var code = Assert.Throws<Exception>(() => GenericApi.RequestData(ApiDefines.SubmitAccountInfo,
                new RegisterInfo { AccountName = "13800000003", Password = "x", IdentificationCode = "000" }));
            Assert.Equal("验证码错误。", code.Message);
        }

        [Fact]
        public void LaterCallsNeedTheLoginsTokenAndLogoutEndsIt()
        {
            Register("13800000004", "secret", "王五");
            var user = Login("13800000004", "secret");
            UserInfoManager.Logout(new RequestLogout { UserId = user.UserId, LoginToken = user.Token });

            var refused = Assert.Throws<Exception>(() => UserInfoManager.GetUserData(new Models.Other.UserIdInfo { UserId = user.UserId }));
            Assert.Equal("请先登录。", refused.Message);
        }

        [Fact]
        public void ResetAndChangePasswordTakeEffectAtTheNextLogin()
        {
            var server = StandIn.Connect();
            Register("13800000005", "one", "赵六");
            GenericApi.RequestData(ApiDefines.GetIdentificationCode, new RequestValidate { AccountName = "13800000005" });
            GenericApi.RequestData(ApiDefines.ResetPassword, new FindPasswordInfo
            {
                AccountName = "13800000005", Password = "two", IdentificationCode = server.IssuedCodes["13800000005"]
            });
            var user = Login("13800000005", "two");

            Assert.Throws<Exception>(() => UserInfoManager.UpdateUserPassword(new RequestChangingPassword { UserId = user.UserId, OldPassword = "one", NewPassword = "three" }));
            UserInfoManager.UpdateUserPassword(new RequestChangingPassword { UserId = user.UserId, OldPassword = "two", NewPassword = "three" });

            Assert.Throws<Exception>(() => Login("13800000005", "two"));
            Login("13800000005", "three");
        }
    }
}
