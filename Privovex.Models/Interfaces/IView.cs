/*
 * Navigation hook. NavigateViewModelBase calls Activated with the navigation message's State,
 * which may be null.
 */
namespace Privovex.Models.Interfaces
{
    /// <summary>
    /// 视图被激活时调用
    /// </summary>
    public interface IView
    {
        void Activated(object state);
    }
}
