namespace Privovex.Utilities
{
    /// <summary>
    /// 账户类型
    /// </summary>
    public enum AccountType
    {
        AccountType_Mobile = 1
    }

    /// <summary>
    /// 客户端类型
    /// </summary>
    public enum ClientType
    {
        PC = 1
    }

    /// <summary>
    /// 验证方式
    /// </summary>
    public enum VerifyType
    {
        VerifyType_Mobile = 1
    }
}
