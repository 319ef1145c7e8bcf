/*
 * Sends account requests for a PC client: verification, identification codes, registration,
 * password reset and password change go to the server, while login and logout also update the
 * shared session. Each request object is filled from the account type chosen at construction, plus
 * a fixed client type of PC and device id "PC". Logout and ModifyPassword act on the user held by
 * the CurrentUser singleton, which Login fills.
 */
using System;
using System.Threading.Tasks;
using Privovex.DataApi;
using Privovex.DataApi.HttpRequest;
using Privovex.DataApi.User;
using Privovex.Models.User;
using Privovex.DataHub.User;
using Privovex.Utilities;
using Privovex.Log4net ;

namespace Privovex.Authentication
{
    public class Authenticate
    {
        /// <summary>
        /// Set once in the constructor and copied into every request that carries an account type,
        /// so one instance always speaks for a single account type.
        /// </summary>
        private readonly AccountType accountType;
        private readonly ClientType clientType;
        private readonly string deviceId;
        /// <summary>
        /// The int is cast to the enum without a range check, so any value is accepted; with no
        /// argument the mobile account type is used.
        /// </summary>
        public Authenticate(int accountType = (int)AccountType.AccountType_Mobile)
        {
            clientType = ClientType.PC;
            this.accountType = (AccountType)accountType;
            deviceId = "PC";
        }

        /// <summary>
        /// Builds the same request as RequestIdentificationCode and differs only in the endpoint it
        /// is sent to; no result is read here.
        /// </summary>
        public void ValidateUser(string userName, VerifyType type)
        {
            var validateInfo = new RequestValidate()
                {
                    AccountName = userName,
                    AccountType = (int)accountType,
                    VerifyType = (int)type
                };
            GenericApi.RequestData(ApiDefines.VerifyAccount, validateInfo);
        }

        public void RequestIdentificationCode(string userName, VerifyType type)
        {
            var validateInfo = new RequestValidate()
            {
                AccountName = userName,
                AccountType = (int)accountType,
                VerifyType = (int)type
            };
            GenericApi.RequestData(ApiDefines.GetIdentificationCode, validateInfo);
        }

        /// <summary>
        /// System version, IMSI, IP and invite codes are sent as empty strings, and the
        /// identification code is empty unless the caller passes one.
        /// </summary>
        public void Register(string userName, string nickName, string password, string identificationCode = "")
        {
            var registerInfo = new RegisterInfo()
            {
                DeviceId = deviceId,
                ClientType = (int)clientType,
                SysVersion = "",
                Imsi = "",
                Ip = "",
                AccountName = userName,
                AccountType = (int)accountType,
                NickName = nickName,
                Password = password,
                IdentificationCode = identificationCode,
                InviteCodes = ""
            };
            GenericApi.RequestData(ApiDefines.SubmitAccountInfo, registerInfo);
        }

        public void RegisterAsVisitor(int id=0)
        {
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public void Login(string userName, string password)
        {
            var loginInfor = new RegisterBaseInfo()
            {
                DeviceId = deviceId,
                ClientType = (int)clientType,
                SysVersion = "",
                Imsi = "",
                Ip = "",
                AccountName = userName,
                Password = password
            };
            
            // If this call throws, neither the shared user nor the HTTP token is changed, because
            // both are set only after it returns.
            UserBaseInfo user=UserInfoManager.Login(loginInfor);
            CurrentUser.GetInstance.LoginUser(user);
            HttpHelper.Token = user.Token;
        }

        public void Logout()
        {
            // Nothing is sent when no user is held by CurrentUser.
            if(CurrentUser.GetInstance.User!=null)
            {
                // The server call runs on a background task and Logout returns at once; errors are
                // logged there and never reach the caller. The user id and token are read when the
                // task runs, not when Logout is called.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    UserInfoManager.Logout(new RequestLogout()
                    {
                        UserId = CurrentUser.GetInstance.UserId,
                        LoginToken = CurrentUser.GetInstance.User.Token
                    });
                }
                catch (Exception ex)
                {
                    Log4NetLogger.GetInstance.Logger.Error(string.Format("注销用户{0}时，发生错误:{1}。", CurrentUser.GetInstance.UserId, ex.Message));
                }
            });
            }
        }

        public void FindPassword(string account, string password, string code)
        {
            var findPasswordInfo = new FindPasswordInfo()
            {
                AccountName = account,
                AccountType = (int)accountType,
                VerifyType = (int)VerifyType.VerifyType_Mobile,
                Password = password,
                IdentificationCode = code
            };
            GenericApi.RequestData(ApiDefines.ResetPassword, findPasswordInfo);
        }

        /// <summary>
        /// 修改当前登陆身份的密码
        /// </summary>
        /// <param name="oldPassword">原始密码</param>
        /// <param name="newPassword">修改为的密码</param>
        public void ModifyPassword(string oldPassword, string newPassword)
        {
            // Failures are logged and passed on, so the caller knows the password did not change.
            try
            {
                UserInfoManager.UpdateUserPassword(new RequestChangingPassword()
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    OldPassword = oldPassword,
                    NewPassword = newPassword
                });
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error(string.Format("用户{0}在修改时，发生错误:{1}。", CurrentUser.GetInstance.UserId, ex.Message));
                throw;
            }
            
        }
    }
}
