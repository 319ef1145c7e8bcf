namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 其他合作方界面的视图，以 ToString() 的名称作为导航目标
    /// </summary>
    public enum OtherPartnersViewType
    {
        交易预告,
        广播室,
        财富计划
    }
}
