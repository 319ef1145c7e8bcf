/*
 * Tracks the logged-in user in one lazily created shared instance. LoginUser sets User, LogoutUser
 * clears it after checking the id, and UpdateUserInfo notifies listeners that the user's details
 * changed.
 */
using Privovex.Models.User;
using System;

namespace Privovex.DataHub.User
{
    public class CurrentUser
    {
        #region Fields

        private static CurrentUser instance;

        #endregion

        #region 构造函数

        private CurrentUser()
        {
        }

        public static CurrentUser GetInstance
        {
            get { return instance ?? (instance = new CurrentUser()); }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     当前用户的Id
        /// </summary>
        public int UserId
        {
            get
            {
                if (User == null)
                {
                    // 0 stands for no logged-in user.
                    return 0;
                }

                return User.UserId;
            }
        }

        ///<summary>
        ///     当前用户的信息
        ///</summary>
        public UserBaseInfo User { get; set; }

        #endregion

        /// <summary>
        /// Raised only by UpdateUserInfo, with a null sender and empty EventArgs; LoginUser and
        /// LogoutUser do not raise it.
        /// </summary>
        public event EventHandler UserInfoChangedHandler;

        public void LoginUser(UserBaseInfo userBase)
        {
            // Replaces any previous user without a logout check.
            User = userBase;
        }

        public bool LogoutUser(int id)
        {
            // The id is compared with User.Identity, not UserId. A mismatch or a missing user
            // throws ArgumentException, so the method never returns false.
            if (User == null || User.Identity != id)
            {
                throw new ArgumentException("要注销的用户不存在。");
            }

            User = null;

            return true;
        }

        /// <summary>
        ///     检查当前是否有记录用户登录
        /// </summary>
        /// <returns></returns>
        public bool IsLogin()
        {
            return User != null;
        }

        public bool HasCompleteInfo()
        {
            return true;
        }

        public void UpdateUserInfo()
        {
            var handler = UserInfoChangedHandler;
            if (null != handler)
            {
                handler(null, new EventArgs());
            }
        }
    }
}
