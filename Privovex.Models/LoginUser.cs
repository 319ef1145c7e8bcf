namespace Privovex.Models
{
    /// <summary>
    /// 登录用户信息
    /// </summary>
    public class LoginUser
    {
        /// <summary>
        /// 客户端类型
        /// </summary>
        public int ClientType = 0;

        /// <summary>
        /// 账户类型
        /// </summary>
        public int AccountType = 0;

        /// <summary>
        /// 设备编号
        /// </summary>
        public string DeviceId = "";

        /// <summary>
        /// 系统版本号
        /// </summary>
        public string SysVersion = "";

        /// <summary>
        /// 用户注册IMSI
        /// </summary>
        public string IMSI = "";

        /// <summary>
        /// 用户注册IP
        /// </summary>
        public string IP = "";

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName = "";

        /// <summary>
        /// 密码
        /// </summary>
        public string Password = "";

        /// <summary>
        /// 验证码
        /// </summary>
        public string Codes = "";

        /// <summary>
        /// 百度推送通道
        /// </summary>
        public string BD_ChannelID = "";

        /// <summary>
        /// 百度推送用户编号
        /// </summary>
        public string BD_UserID = "";
    }
}
