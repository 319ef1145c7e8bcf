/*
 * Views the login area can switch between.
 */
namespace Privovex.Authentication
{
    /// <summary>
    /// 登录区的视图
    /// </summary>
    public enum NavigateViewType
    {
        登录,
        注册,
        找回密码
    }
}
