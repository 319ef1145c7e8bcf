namespace Privovex.Models.Finance
{
    /// <summary>
    /// 证件类型
    /// </summary>
    public enum CredentialsType
    {
    }

    /// <summary>
    /// 提现类别
    /// </summary>
    public enum WithdrawMode
    {
    }

    /// <summary>
    /// 交易类目
    /// </summary>
    public enum CashMode
    {
    }

    /// <summary>
    /// 资金方向
    /// </summary>
    public enum CashDirection
    {
    }

    /// <summary>
    /// 提现审核状态
    /// </summary>
    public enum VerifyWithdrawingStatus
    {
    }
}
