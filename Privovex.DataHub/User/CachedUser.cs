/*
 * Caches user profiles by user id in one lazily created shared instance. A missing profile is
 * fetched from UserInfoManager on first request, and later requests are served from the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using Privovex.DataApi.User;
using Privovex.Log4net;
using Privovex.Models.Other;
using Privovex.Models.User;

namespace Privovex.DataHub.User
{
    public class CachedUser
    {
        #region Fields

        private static CachedUser instance;

        // key=userId, value=UserDataInfo
        private readonly Dictionary<int, UserData> userInfos = new Dictionary<int, UserData>();

        #endregion

        #region constructor

        private CachedUser()
        {
        }

        public static CachedUser GetInstance
        {
            get { return instance ?? (instance = new CachedUser()); }
        }

        #endregion

        #region methods

        /// <summary>
        ///     这个方法能获得id用户的头像，如果已经缓存了，则直接返回；如果没有则访问服务器
        /// </summary>
        /// <param name="id"> user id </param>
        /// <returns></returns>
        public string GetUserHead(int id)
        {
            string head = string.Empty;
            var userInfo = GetUserInfo(id);
            if (userInfo != null)
            {
                head = userInfo.HeadImage;
            }

            // Returns an empty string when the profile could not be obtained.
            return head;
        }

        public UserData GetUserInfo(int id)
        {
            UserData userInfo;
            if (!userInfos.TryGetValue(id, out userInfo))
            {
                try
                {
                    userInfo = UserInfoManager.GetUserData(new UserIdInfo {UserId = id});
                    // A null result from the server is cached too, so later calls return null
                    // without asking again.
                    userInfos[id] = userInfo;
                }
                catch (Exception ex)
                {
                    // On failure nothing is cached and userInfo is still null from TryGetValue, so
                    // null is returned and the next call retries.
                    Log4NetLogger.GetInstance.Logger.Error("获取用户个人信息时，发生错误：" + ex.Message);
                }
            }

            return userInfo;
        }

        public void UpdateCachedUserInfo(UserData userInfo)
        {
            // Replaces or adds the entry under userInfo.UserId.
            userInfos[userInfo.UserId] = userInfo;
        }

        #endregion
    }
}
