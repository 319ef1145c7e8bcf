/*
 * Data contracts for the user account flow: account validation, registration, password recovery,
 * linked accounts, reading and editing profile data, password change, logout, certification and
 * balances. Each class maps its properties to wire keys through DataMember names, and many keys
 * differ from the property names. So the Name strings, not the C# names, decide compatibility.
 * Keys missing from incoming data leave properties at their defaults, 0 or null.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.User
{
    /// <summary>
    /// Asks for verification of one account name; the account kind and the verification kind both
    /// travel as ints.
    /// </summary>
    [DataContract]
    public class RequestValidate
    {
        [DataMember(Name = "account")]
        public string AccountName { get; set; }

        [DataMember(Name = "accountType")]
        public int AccountType { get; set; }

        [DataMember(Name = "verifyType")]
        public int VerifyType { get; set; }
    }


    /// <summary>
    /// Device and credential fields shared by registration. RegisterInfo inherits them, and because
    /// both classes are data contracts, a serialized RegisterInfo carries the base keys along with
    /// its own.
    /// </summary>
    [DataContract]
    public class RegisterBaseInfo
    {
        [DataMember(Name = "deviceId")]
        public string DeviceId { get; set; }

        [DataMember(Name = "clientType")]
        public int ClientType { get; set; }

        [DataMember(Name = "sysVersion")]
        public string SysVersion { get; set; }

        [DataMember(Name = "imsi")]
        public string Imsi { get; set; }

        [DataMember(Name = "ip")]
        public string Ip { get; set; }

        [DataMember(Name = "account")]
        public string AccountName { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }
    }

    /// <summary>
    /// IdentificationCode binds to the key code, and InviteCodes is one string under inviteCodes.
    /// </summary>
    [DataContract]
    public class RegisterInfo : RegisterBaseInfo
    {
        [DataMember(Name = "accountType")]
        public int AccountType { get; set; }

        [DataMember(Name = "nickName")]
        public string NickName { get; set; }

        [DataMember(Name = "code")]
        public string IdentificationCode { get; set; }

        [DataMember(Name = "inviteCodes")]
        public string InviteCodes { get; set; }
    }

    /// <summary>
    /// Repeats RequestValidate's three keys and adds code and password, so one recovery request
    /// carries the account, the identification code and the new password together.
    /// </summary>
    [DataContract]
    public class FindPasswordInfo
    {
        [DataMember(Name = "account")]
        public string AccountName { get; set; }

        [DataMember(Name = "accountType")]
        public int AccountType { get; set; }

        [DataMember(Name = "verifyType")]
        public int VerifyType { get; set; }

        [DataMember(Name = "code")]
        public string IdentificationCode { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }
    }

    //Reset password status
    public class ResetLogStatus
    {
        /// <summary>
        /// Neither the class nor its properties carry data-contract attributes, so a data-contract
        /// serializer writes both public properties under their own names.
        /// </summary>
        public int Type { get; set; }
        public string Info { get; set; }
    }

    /// <summary>
    /// One linked account of a user. Nickname reads the key nickTName, and IsActive is an int
    /// rather than a bool.
    /// </summary>
    [DataContract]
    public class BindedAccount
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "account")]
        public string Account { get; set; }

        [DataMember(Name = "nickTName")]
        public string Nickname { get; set; }

        [DataMember(Name = "accountType")]
        public int AccountType { get; set; }

        [DataMember(Name = "isActive")]
        public int IsActive { get; set; }
    }

    /// <summary>
    /// A compact user identity with a token. Its keys are camelCase, such as userId and headImg,
    /// unlike the lowercase userid used by most other classes here.
    /// </summary>
    [DataContract]
    public class UserBaseInfo
    {
        [DataMember(Name = "userId")]
        public int UserId { get; set; }

        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }

        [DataMember(Name = "headImg")]
        public string HeadImage { get; set; }

        [DataMember(Name = "token")]
        public string Token { get; set; }

        [DataMember(Name = "identity")]
        public int Identity { get; set; }
    }

    /// <summary>
    /// Full profile; many keys differ from the property names. trueName maps to RealName, isAnalyst
    /// to HasCreatedRoom and keyCode to InviteCode. The count keys subscribenum, collectnum,
    /// proposalnum, roomsubnum and fansnum map to Subscriptions, Favorites, Forecasts, Subscribers
    /// and Fans.
    /// </summary>
    [DataContract]
    public class UserData
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }

        [DataMember(Name = "account")]
        public string Account { get; set; }

        [DataMember(Name = "trueName")]
        public string RealName { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }

        /// <summary>
        /// Sex is typed as SexType here but as int in RequestUserBaseInfo, both under the key
        /// userSex.
        /// </summary>
        [DataMember(Name = "userSex")]
        public SexType Sex { get; set; }

        [DataMember(Name = "headImg")]
        public string HeadImage { get; set; }

        /// <summary>
        /// PrxHeadImage and BgHeadImage use the same keys as UserHeadInfo and UserBackgroundImage.
        /// </summary>
        [DataMember(Name = "prxHeadImg")]
        public string PrxHeadImage { get; set; }

        [DataMember(Name = "bgHeadImg")]
        public string BgHeadImage { get; set; }

        [DataMember(Name = "signature")]
        public string Signature { get; set; }

        [DataMember(Name = "interest")]
        public string Interests { get; set; }

        [DataMember(Name = "introduction")]
        public string Introduction { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "qq")]
        public string Qq { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "isAnalyst")]
        public int HasCreatedRoom { get; set; }

        [DataMember(Name = "keyCode")]
        public string InviteCode { get; set; }

        [DataMember(Name = "oldUserName")]
        public string OldUserName { get; set; }

        [DataMember(Name = "identity")]
        public int Identity { get; set; }

        [DataMember(Name = "subscribenum")]
        public int Subscriptions { get; set; }

        [DataMember(Name = "collectnum")]
        public int Favorites { get; set; }

        [DataMember(Name = "proposalnum")]
        public int Forecasts { get; set; }

        [DataMember(Name = "roomsubnum")]
        public int Subscribers { get; set; }

        [DataMember(Name = "fansnum")]
        public int Fans { get; set; }

        /// <summary>
        /// Fully qualified because Privovex.Models.System would otherwise shadow the System
        /// namespace here. The value is null when the bindings key is absent.
        /// </summary>
        [DataMember(Name = "bindings")]
        public global::System.Collections.Generic.List<BindedAccount> BindedAccount { get; set; }
    }

    /// <summary>
    /// Profile fields for one user id, reusing five of UserData's keys.
    /// </summary>
    [DataContract]
    public class RequestUserBaseInfo
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }

        [DataMember(Name = "userSex")]
        public int Sex { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "introduction")]
        public string Introduction { get; set; }
    }

    /// <summary>
    /// The key is images while the property is Image, and it holds a single string.
    /// </summary>
    [DataContract]
    public class RequestUserHeadInfo
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "images")]
        public string Image { get; set; }
    }

    [DataContract]
    public class UserHeadInfo
    {
        [DataMember(Name = "headImg")]
        public string HeadImage { get; set; }

        [DataMember(Name = "prxHeadImg")]
        public string PrxHeadImage { get; set; }

    }

    [DataContract]
    public class UserBackgroundImage
    {
        [DataMember(Name = "bgHeadImg")]
        public string BackgroundHeadImage { get; set; }
    }

    /// <summary>
    /// Carries both the old and the new password for one user id.
    /// </summary>
    [DataContract]
    public class RequestChangingPassword
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "oldPassword")]
        public string OldPassword { get; set; }

        [DataMember(Name = "newPassword")]
        public string NewPassword { get; set; }
    }

    /// <summary>
    /// LoginToken reads the all-lowercase key logintoken, while UserBaseInfo names its token key
    /// token.
    /// </summary>
    [DataContract]
    public class RequestLogout
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }
        [DataMember(Name = "logintoken")]
        public string LoginToken { get; set; }
    }

    /// <summary>
    /// Certification details. CertificateNumber reads certificateno, and the phone key here is
    /// mobile, not the phone key used in UserData.
    /// </summary>
    [DataContract]
    public class UserCertificationInfo
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "realname")]
        public string Realname { get; set; }

        [DataMember(Name = "idcard")]
        public string IdCard { get; set; }

        [DataMember(Name = "certificateno")]
        public string CertificateNumber { get; set; }

        [DataMember(Name = "agency")]
        public string Agency { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "qq")]
        public string Qq { get; set; }

        [DataMember(Name = "mobile")]
        public string Mobile { get; set; }

        [DataMember(Name = "introduction")]
        public string Introduction { get; set; }
    }

    /// <summary>
    /// Adds audit fields to the certification details. Because the base class is also a data
    /// contract, a result carries every base key plus flag, isaudit, auditflag and auditremark.
    /// </summary>
    [DataContract]
    public class UserCertificationResult : UserCertificationInfo
    {
        [DataMember(Name = "flag")]
        public int Flag { get; set; }   // 用户认证标志. 1: 认证成功; 0: 认证失败

        [DataMember(Name = "isaudit")]
        public int IsAudit { get; set; }

        [DataMember(Name = "auditflag")]
        public int AuditFlag { get; set; }

        [DataMember(Name = "auditremark")]
        public string AuditRemark { get; set; }
    }

    /// <summary>
    /// The four money fields are double and Points is int; all of them read lowercase keys.
    /// </summary>
    [DataContract]
    public class UserAccountInfo
    {
        [DataMember(Name = "balances")]
        public double Balances { get; set; }

        [DataMember(Name = "amounts")]
        public double Amounts { get; set; }

        [DataMember(Name = "freeze")]
        public double Freeze { get; set; }

        [DataMember(Name = "drawamount")]
        public double DrawAmount { get; set; }

        [DataMember(Name = "points")]
        public int Points { get; set; }
    }

    /// <summary>
    /// A fan entry whose image key, headimg, is all lowercase, unlike headImg in UserBaseInfo and
    /// UserData.
    /// </summary>
    [DataContract]
    public class FanUserInfo
    {
        [DataMember(Name = "userid")]
        public int UserId { get; set; }

        [DataMember(Name = "nickname")]
        public string Nickname { get; set; }

        [DataMember(Name = "headimg")]
        public string HeadImage { get; set; }

        [DataMember(Name = "identity")]
        public int Identity { get; set; }
    }
}
