namespace Privovex.UserCenter.Others
{
    /// <summary>
    ///     个人设置的视图；成员名即 UserProfileNavigateMessage 的视图名
    /// </summary>
    public enum UserProfileViewType
    {
        个人资料 = 0,
        密码修改 = 1
    }
}
