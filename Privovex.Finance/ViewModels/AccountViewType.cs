namespace Privovex.Finance.ViewModels
{
    /// <summary>
    ///     帐户中心的视图；成员名即 AccountNavigateMessage 的视图名
    /// </summary>
    public enum AccountViewType
    {
        我的账户 = 0,
        提现 = 1,
        提现记录 = 2,
        银行卡 = 3,
        绑定银行卡 = 4
    }

    /// <summary>
    ///     提现时可转到的视图；与 AccountViewType 同名，视图按名称登记
    /// </summary>
    public enum WithdrawViewType
    {
        绑定银行卡 = (int)AccountViewType.绑定银行卡
    }
}
