/*
 * Fetches server configuration, security type lists, stock lists, the user's self-selected stocks
 * and main menu items, and submits advice. Most calls go through GenericApi. GetServerList instead
 * posts directly through HttpHelper to ApiDefines.RequestServerAddress, so it works without
 * SysVersionConfig or Token being set.
 */
using System;
using System.Collections.Generic;
using Privovex.DataApi.HttpRequest;
using Privovex.Models;
using Privovex.Models.Other;
using Privovex.Models.Stock;
using Privovex.Models.System;
using Privovex.Utilities.Common;

namespace Privovex.DataApi.System
{
    public static class SystemServices
    {
        #region 系统管理

        /// <summary>
        /// 获取服务器信息列表
        /// </summary>
        public static IEnumerable<ConfigServicesInfo> GetServerList(bool isFormal)
        {
            var requestData = new ServerTypeInfo { IsFormal = isFormal };
            var reqJson = HandleJson.SerializeJson(requestData);
            // Uses the PostData overload that takes an address, which sends an empty token.
            var resJson = HttpHelper.PostData(ApiDefines.RequestServerAddress,
                ApiDefines.GetServerConfig, reqJson);
            var response = HandleJson.DeserializeJson<ResponseResult<ConfigServicesInfo>>(resJson);
            // Any code other than Success becomes an Exception carrying the server's Des text;
            // otherwise Data is returned as it is.
            if (response.Code != (int)CommonEnumeration.ResponseStatus.Success)
                throw new Exception(response.Des);
            return response.Data;
        }
        #endregion

        #region 股票信息
        /// <summary>
        /// 获取证券类型信息列表
        /// </summary>
        public static List<StockTypeInfo> GetStockTypeInfos(long timestamp)
        {
            var request = new RequestTimestamp { Timestamp = timestamp };
            return GenericApi.GetResponse<RequestTimestamp, StockTypeInfo>(
                ApiDefines.UpdateDataTypeList, request);
        }

        /// <summary>
        /// 获取所有的股票信息
        /// </summary>
        public static List<StockBriefInfo> GetAllStockInfos(long timeStamp)
        {
            // Only Timestamp is set here; the user id of RequestTimestampWithUserId keeps its
            // default.
            return GenericApi.GetResponse<RequestTimestampWithUserId, StockBriefInfo>(
                ApiDefines.UpdateStockList,
                new RequestTimestampWithUserId { Timestamp = timeStamp });
        }
        #endregion

        #region 自定义自选股接口

        /// <summary>
        /// 下载自选股
        /// </summary>
        public static ResponsedSelfSelections DownloadSelfSelections(UserIdInfo idInfo)
        {
            // Self selections come back as a list, and only the first entry is returned.
            return CommonFuntions.GetFirstItemFromList(GenericApi.GetResponse<UserIdInfo, ResponsedSelfSelections>(ApiDefines.DownloadSelfSelections, idInfo));
        }

        /// <summary>
        /// 更新自选股
        /// </summary>
        public static RequestTimestamp UpdateSelfSelections(SelfSelectionsUpdation selections)
        {
            // The update response is reduced to the first RequestTimestamp in the list.
            return CommonFuntions.GetFirstItemFromList(GenericApi.GetResponse<SelfSelectionsUpdation, RequestTimestamp>(ApiDefines.UpdateSelfSelections, selections));
        }
        #endregion

        #region 系统固定数据项

        /// <summary>
        /// 获取主菜单项目
        /// </summary>
        /// <param name="timeStamp">时间戳</param>
        /// <returns>菜单项目列表</returns>
        public static List<MainMenuItem> GetMainMenuItems(long timeStamp)
        {
            // timeStamp is sent unchanged in a RequestTimestamp, as in GetStockTypeInfos.
            var request = new RequestTimestamp { Timestamp = timeStamp };
            return GenericApi.GetResponse<RequestTimestamp, MainMenuItem>(
                ApiDefines.SystemMainMenuItems, request);
        }

        /// <summary>
        /// 提交建议列表
        /// </summary>
        /// <param name="advice"></param>
        public static void SubmitAdvice(AdviceItem advice)
        {
            // Sends the advice with RequestData and returns nothing.
            GenericApi.RequestData(ApiDefines.SubmitAdvice, advice);
        }
        #endregion
    }
}
