/*
 * Sends three course requests, each as its request object plus a fixed ApiDefines command code
 * handed to GenericApi, and returns whatever GenericApi gives back.
 */
using System.Collections.Generic;
using Privovex.Models.Broadcast;
using Privovex.Models.Other;

namespace Privovex.DataApi.Broadcast
{
    public static class CourseManager
    {
        /// <summary>
        /// 更新节目
        /// </summary>
        public static void UpdateCourse(CourseInfo info)
        {
            // Nothing is returned to the caller; whatever ResponseWithDetails produces is
            // discarded.
            GenericApi.ResponseWithDetails(ApiDefines.UpdateCourse, info);
        }

        /// <summary>
        /// 获取节目列表
        /// </summary>
        public static List<CourseDetail> GetCourseList(RequestCurseList query, out int total)
        {
            // total is assigned by GenericApi through the out parameter.
            return GenericApi.GetResponseWithTotal<RequestCurseList, CourseDetail>(ApiDefines.GetCourseList, query, out total);
        }

        /// <summary>
        /// 获取节目详情
        /// </summary>
        public static List<CourseInfo> GetCourseInfo(IdInfo data)
        {
            return GenericApi.GetResponse<IdInfo, CourseInfo>(ApiDefines.GetCourseInfo, data);
        }
    }
}
