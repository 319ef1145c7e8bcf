/*
 * One-method contract. The data argument is untyped, so each implementer casts it itself.
 */
namespace Privovex.Models.Interfaces
{
    /// <summary>
    /// 需要时重新请求当前视图数据的视图（如重新连接之后）
    /// </summary>
    public interface IUpdateCurrentView
    {
        void UpdateAllData(object data);
    }
}
