namespace Privovex.Models.Interfaces
{
    /// <summary>
    /// 离开前询问视图：true 表示可以离开
    /// </summary>
    public interface ICleanView
    {
        bool IsNeedClean();
    }
}
