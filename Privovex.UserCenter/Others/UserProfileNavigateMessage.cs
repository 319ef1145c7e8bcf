using Privovex.Models.Other;

namespace Privovex.UserCenter.Others
{
    /// <summary>
    ///     用户配置文件导航信息
    /// </summary>
    public class UserProfileNavigateMessage : NavigateMessage
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        public UserProfileNavigateMessage()
        {
        }

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="targetView"></param>
        /// <param name="state"></param>
        /// <param name="isBack"></param>
        public UserProfileNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }
}
