namespace Privovex.Models.Finance
{
    /// <summary>
    /// 证件类型
    /// </summary>
    public enum CredentialsType
    {
        身份证 = 1
    }

    /// <summary>
    /// 提现类别
    /// </summary>
    public enum WithdrawMode
    {
        银行卡 = 1
    }

    /// <summary>
    /// 交易类目
    /// </summary>
    public enum CashMode
    {
        提现 = 1
    }

    /// <summary>
    /// 资金方向
    /// </summary>
    public enum CashDirection
    {
        支出 = 1
    }

    /// <summary>
    /// 提现审核状态
    /// </summary>
    public enum VerifyWithdrawingStatus
    {
        审核中 = 0
    }
}
