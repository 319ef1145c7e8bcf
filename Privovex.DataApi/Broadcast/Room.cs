/*
 * Wraps the room command codes: each method pairs one request type with one ApiDefines code and
 * calls GenericApi. It then returns the list as it is, takes its first element, or discards the
 * result. The methods that return a single value rely on the list holding at least one entry.
 */
using System.Collections.Generic;
using Privovex.Models.Broadcast;
using Privovex.Models.Forecast;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.DataApi.Broadcast
{
    public static class Room
    {
        #region 获取订阅的房间列表

        /// <summary>
        /// 获取订阅的房间列表
        /// </summary>
        public static List<ResponseBriefFavoriteRoom> GetSubscribedRoomBriefList(RequestTimestampWithUserId data)
        {
            return GenericApi.GetResponse<RequestTimestampWithUserId, ResponseBriefFavoriteRoom>(ApiDefines.GetSubscribedRoomBriefList, data);
        }

        #endregion

        /// <summary>
        /// 获取我创建的房间
        /// </summary>
        public static List<RoomDetail> GetMyRoom(UserIdInfo userIdInfo)
        {
            return GenericApi.GetResponse<UserIdInfo, RoomDetail>(ApiDefines.GetMyRoomList, userIdInfo);
        }

        /// <summary>
        /// 创建房间，提交用户头像、用户插画
        /// </summary>
        public static void CreateRoomStepOne(CreateRoomUserInfo userInfo)
        {
            // Step one of room creation sends the picture data with RequestData and returns
            // nothing; CreateRoomStepTwo sends the main room fields and returns the resulting
            // rooms as a list.
            GenericApi.RequestData(ApiDefines.CreateRoomStepOne, userInfo);
        }

        /// <summary>
        /// 创建房间主要信息
        /// </summary>
        public static List<RoomDetail> CreateRoomStepTwo(RoomBaseInfo roomInfo)
        {
            return GenericApi.GetResponse<RoomBaseInfo, RoomDetail>(ApiDefines.CreateRoomStepTwo, roomInfo);
        }

        /// <summary>
        /// 获取房间详情
        /// </summary>
        public static RoomDetail GetRoomInfo(RoomIdInfo roomInfo)
        {
            // The room detail arrives as a list, and CommonFuntions.GetFirstItemFromList reduces
            // it to the single RoomDetail returned here.
            return CommonFuntions.GetFirstItemFromList(GenericApi.GetResponse<RoomIdInfo, RoomDetail>(ApiDefines.GetRoomInfo, roomInfo));
        }

        /// <summary>
        /// 获取大厅所有的房间列表总数
        /// </summary>
        public static int GetRoomCount(RequestInfoList query)
        {
            // Indexes the first element directly, so an empty result list raises
            // ArgumentOutOfRangeException instead of yielding zero.
            return GenericApi.GetResponse<RequestInfoList, int>(ApiDefines.GetRoomsCount, query)[0];
        }

        /// <summary>
        /// 获取大厅所有房间列表
        /// </summary>
        public static List<RoomDetail> GetRooms(RequestRooms query, out int total)
        {
            // Uses ApiDefines.GetRoomList, whose code lies outside the 1360xx range of the other
            // room commands; total comes back as an out value.
            return GenericApi.GetResponseWithTotal<RequestRooms, RoomDetail>(ApiDefines.GetRoomList, query, out total);
        }

        /// <summary>
        /// 订阅单个房间的方法
        /// </summary>
        public static RequestTimestamp SubscribeRoom(SubscribeInfo data)
        {
            // Uses the same direct [0] access as GetRoomCount, so the subscription call has to
            // return at least one timestamp entry.
            return GenericApi.GetResponse<SubscribeInfo, RequestTimestamp>(ApiDefines.SubscribeRoom, data)[0];
        }

        /// <summary>
        /// 获取订阅的人数
        /// </summary>
        public static int GetSubscribedRoomCount(RequestUserInfo data)
        {
            return GenericApi.GetResponse<RequestUserInfo, int>(ApiDefines.GetSubscribedRoomsCount, data)[0];
        }

        /// <summary>
        /// 获取订阅的房间列表
        /// </summary>
        public static List<RoomDetail> GetSubscribedRoomList(RequestUserInfo data)
        {
            return GenericApi.GetResponse<RequestUserInfo, RoomDetail>(ApiDefines.GetSubscribedRoomList, data);
        }
    }
}
