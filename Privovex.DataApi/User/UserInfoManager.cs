/*
 * Maps user-account operations onto server commands through GenericApi and keeps no state of its
 * own. Updates and logout use RequestData and report failure only by exception. Lookups use
 * GetResponse and reduce the returned list to one object with GetFirstItemFromList. Certification
 * calls use the details-envelope helper and pass its null result for an empty reply on to the
 * caller. The fan list uses the paged helper to return both a page and a total.
 */
using Privovex.DataApi.HttpRequest;
using Privovex.Models;
using Privovex.Models.Other;
using Privovex.Models.User;
using Privovex.Utilities.Common;
using System.Collections.Generic;

namespace Privovex.DataApi.User
{
    public static class UserInfoManager
    {
        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static UserBaseInfo Login(RegisterBaseInfo user)
        {
            // The logged-in user's record is the first element of the reply list. Here it is taken
            // with GetFirstItemFromList rather than by indexing the list directly.
            var result = GenericApi.GetResponse<RegisterBaseInfo, UserBaseInfo>(ApiDefines.UserLogin, user);

            return result.GetFirstItemFromList();
        }
        
        public static void Logout(RequestLogout data)
        {
            GenericApi.RequestData(ApiDefines.UserLogout, data);
        }

        /// <summary>
        /// 更改用户密码
        /// </summary>
        /// <param name="data"></param>
        public static void UpdateUserPassword(RequestChangingPassword data)
        {
           GenericApi.RequestData<RequestChangingPassword>(ApiDefines.UpdateUserPassword, data);
        }


        /// <summary>
        /// 获取用户展示数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static UserData GetUserData(UserIdInfo info)
        {
            var result =  GenericApi.GetResponse<UserIdInfo, UserData>(ApiDefines.GetUserDetailInfo, info);

            return result.GetFirstItemFromList();
        }

        /// <summary>
        /// 更新用户基本资料
        /// </summary>
        /// <param name="info"></param>
        public static void UpdateUserBaseInfo(RequestUserBaseInfo info)
        {
           GenericApi.RequestData<RequestUserBaseInfo>(ApiDefines.UpdateUserBaseInfo, info);
        }

        /// <summary>
        /// 更新头像
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static UserHeadInfo UpdateUserHeadImage(RequestUserHeadInfo info)
        {
            var result = GenericApi.GetResponse<RequestUserHeadInfo, UserHeadInfo>(ApiDefines.UpdateUserHeadImage, info);

            return result.GetFirstItemFromList();
        }

        /// <summary>
        /// 更新用户背景图片
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static UserBackgroundImage UpdateUserBackgroundImage(RequestUserHeadInfo info)
        {
            // Background images reuse RequestUserHeadInfo as the request type, and only the
            // command id and result type differ from UpdateUserHeadImage.
            var result = GenericApi.GetResponse<RequestUserHeadInfo, UserBackgroundImage>(ApiDefines.UpdateUserBackgroundImage, info);

            return result.GetFirstItemFromList();
        }

        /// <summary>
        /// 证件认证上传
        /// </summary>
        /// <param name="info"></param>
        public static ResponseResultDetails<UserCertificationResult> UpdateUserCertificationInfo(UserCertificationInfo info)
        {
           // The details wrapper is returned whole, so callers receive null when the server sends
           // no entries and must check for it.
           return  GenericApi.GetResponseWithDetails<UserCertificationInfo, UserCertificationResult>(ApiDefines.UpdateUserCertificationInfo, info);
        }

        /// <summary>
        /// 获取用户认证信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static List<UserCertificationResult> GetUserCertificationInfo(UserIdInfo info)
        {
            var result= GenericApi.GetResponseWithDetails<UserIdInfo, UserCertificationResult>(ApiDefines.GetUserCertificationInfo, info);

            // A null wrapper becomes a null list here, not an empty one.
            return result == null ? null : result.Details;
        }


        /// <summary>
        /// 获取用户账号信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static UserAccountInfo GetUserAccountInfo(UserIdInfo info)
        {
            var result = GenericApi.GetResponse<UserIdInfo, UserAccountInfo>(ApiDefines.GetUserAccountInfo, info);
            // The account record is the first element of the reply, taken the same way as in
            // GetUserData.
            return result.GetFirstItemFromList();
        }

        /// <summary>
        /// 获取我的粉丝
        /// </summary>
        /// <returns></returns>
        public static List<FanUserInfo> GetMyFans(QueryUserCondition info, out int total)
        {
           // total is filled from the first Data record's Count, which is read separately from the
           // page of fans that is returned.
           return  GenericApi.GetResponseWithTotal<QueryUserCondition, FanUserInfo>(ApiDefines.GetMyFans, info, out total);
        }
    }
}
