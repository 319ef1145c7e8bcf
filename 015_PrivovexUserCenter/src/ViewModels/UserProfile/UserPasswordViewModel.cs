using Privovex.Models.Interfaces;
using Privovex.Utilities.Common;

namespace Privovex.UserCenter.ViewModels.UserProfile
{
    /// <summary>
    ///     用户密码改变实视图模型
    /// </summary>
    class UserPasswordViewModel : ViewModelBase, IView
    {
        /// <summary>
        ///     激活
        /// </summary>
        /// <param name="state"></param>
        public void Activated(object state)
        {
        }
    }
}
