namespace Privovex.Models.User
{
    /// <summary>
    /// 性别
    /// </summary>
    public enum SexType
    {
        保密 = 0,
        男 = 1,
        女 = 2
    }
}
