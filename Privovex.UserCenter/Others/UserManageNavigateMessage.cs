using Privovex.Models.Other;

namespace Privovex.UserCenter.Others
{
    /// <summary>
    ///     用户管理导航信息
    /// </summary>
    public class UserManageNavigateMessage : NavigateMessage
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        public UserManageNavigateMessage()
        {
        }

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="targetView"></param>
        /// <param name="state"></param>
        /// <param name="isBack"></param>
        public UserManageNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }
}
