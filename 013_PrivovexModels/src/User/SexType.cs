namespace Privovex.Models.User
{
    /// <summary>
    /// 性别
    /// </summary>
    public enum SexType
    {
    }
}
