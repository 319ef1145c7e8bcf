/*
 * Groups the calls for wealth plans, recommended dealings, plan comments, purchase records and
 * order summaries. Each method hands its query object and one ApiDefines code to GenericApi.
 * Writes go through RequestData and return nothing. List queries use GetResponseWithTotal and
 * report the overall count through an out parameter. Single-record lookups take the first element
 * of the returned list with CommonFuntions.GetFirstItemFromList. No state is kept between calls.
 */
using System.Collections.Generic;
using Privovex.Models.Dashboard;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.DataApi.Dashboard
{
    public static class WealthPlanManager
    {
        /// <summary>
        /// 更新理财计划
        /// </summary>
        public static void UpdateWealthPlan(WealthPlanBaseInfo data)
        {
            // Sends the plan fields with RequestData; no result comes back, so reading the stored
            // plan afterwards takes a separate GetWealthPlan call.
            GenericApi.RequestData(ApiDefines.UpdateWealthPlan, data);
        }

        /// <summary>
        /// 管理计划：暂停/开通/删除
        /// </summary>
        public static void ManageWealthPlan(ManageWealthPlanInfo data)
        {
            // One command code covers pausing, opening and deleting; which action applies depends
            // on the contents of the ManageWealthPlanInfo passed in.
            GenericApi.RequestData(ApiDefines.ManageWealthPlan, data);
        }

        /// <summary>
        /// 获取计划
        /// </summary>
        public static List<WealthPlanInfo> GetWealthPlan(IdInfo data)
        {
            // Returns the raw list for an id, unlike GetWealthPlanBriefInfo, which narrows its
            // list to one item.
            return GenericApi.GetResponse<IdInfo, WealthPlanInfo>(ApiDefines.GetWealthPlan, data);
        }

        #region 获取个人理财计划列表

        /// <summary>
        /// 获取个人理财计划列表
        /// </summary>
        public static List<WealthPlanInfo> GetMyWealthPlans(QueryUserCondition data, out int total)
        {
            // Lists plans for the user named in the condition; total is assigned by GenericApi.
            return GenericApi.GetResponseWithTotal<QueryUserCondition, WealthPlanInfo>(ApiDefines.GetMyWealthPlans, data, out total);
        }

        #endregion

        #region 荐股相关

        /// <summary>
        /// 推荐荐股
        /// </summary>
        public static void RecommendDealing(SubmittedRecommendedDealing data)
        {
            GenericApi.RequestData(ApiDefines.RecommendDealing, data);
        }

        /// <summary>
        /// 获取荐股列表
        /// </summary>
        public static List<RecommendedDealing> GetRecommendedDealings(QueryCommonCondition data, out int total)
        {
            // QueryCommonCondition is shared with GetWealthPlanBuyRecords; only the command code
            // and element type differ between the two calls.
            return GenericApi.GetResponseWithTotal<QueryCommonCondition, RecommendedDealing>(ApiDefines.GetRecommendedDealings, data, out total);
        }

        #endregion

        #region 计划相关

        /// <summary>
        /// 获取计划列表
        /// </summary>
        public static List<WealthPlanInfo> GetWealthPlanList(RequestWealthPlanList data, out int total)
        {
            return GenericApi.GetResponseWithTotal<RequestWealthPlanList, WealthPlanInfo>(ApiDefines.GetWealthPlanList, data, out total);
        }

        /// <summary>
        /// 获取计划详情
        /// </summary>
        public static WealthPlanDetails GetWealthPlanDetails(QueryWealthPlanDetails data)
        {
            // The details response is a list and only its first entry is returned;
            // GetFirstItemFromList decides the result when the list is empty.
            return CommonFuntions.GetFirstItemFromList(GenericApi.GetResponse<QueryWealthPlanDetails, WealthPlanDetails>
                (ApiDefines.GetWealthPlanDetails, data));
        }

        /// <summary>
        /// 获取计划简要信息
        /// </summary>
        public static WealthPlanInfo GetWealthPlanBriefInfo(UserIdAndIdInfo data)
        {
            // Puts a user id and a plan id in one request and returns the first plan from the
            // resulting list.
            return CommonFuntions.GetFirstItemFromList(GenericApi.GetResponse<UserIdAndIdInfo, WealthPlanInfo>
                (ApiDefines.GetWealthPlanBriefInfo, data));
        }

        /// <summary>
        /// 评论计划
        /// </summary>
        public static void CommentWealthPlan(SubmittedWealthPlanComment data)
        {
            GenericApi.RequestData(ApiDefines.CommentWealthPlan, data);
        }

        /// <summary>
        /// 获取计划评论
        /// </summary>
        public static List<WealthPlanComment> GetWealthPlanComments(QueryWealthPlanComment data, out int total)
        {
            // Returns the comments plus the count that GenericApi writes to total.
            return GenericApi.GetResponseWithTotal<QueryWealthPlanComment, WealthPlanComment>(ApiDefines.GetWealthPlanComments, data, out total);
        }
        #endregion

        #region 获取计划购买记录
        /// <summary>
        /// 获取计划购买记录
        /// </summary>
        public static List<WealthPlanBuyRecord> GetWealthPlanBuyRecords(QueryCommonCondition data, out int total)
        {
            return GenericApi.GetResponseWithTotal<QueryCommonCondition, WealthPlanBuyRecord>(ApiDefines.GetWealthPlanBuyRecords, data, out total);
        }
        #endregion

        #region 获取计划对应的股票

        /// <summary>
        /// 获取计划对应的股票
        /// </summary>
        public static List<WealthPlanDetails> GetStockListOfPlans(QueryUserCondition data, out int total)
        {
            // Reuses WealthPlanDetails as the element type for the stocks of plans, under the
            // GetStockListOfPlans code.
            return GenericApi.GetResponseWithTotal<QueryUserCondition, WealthPlanDetails>(ApiDefines.GetStockListOfPlans, data, out total);
        }

        #endregion

        #region 获取自己购买的计划

        /// <summary>
        /// 获取自己购买的计划
        /// </summary>
        public static List<OrderInfo> GetMyPlanOrders(QueryUserCondition data, out int total)
        {
            // Returns the user's own purchases as OrderInfo items, with their total through the
            // out parameter.
            return GenericApi.GetResponseWithTotal<QueryUserCondition, OrderInfo>(ApiDefines.GetMyPlanOrders, data, out total);
        }

        #endregion

        #region 获取概要数据详情

        /// <summary>
        /// 获取概要数据详情
        /// </summary>
        public static List<OrderSummaryInfo> GetOrderSummaryInfo(UserIdInfo data)
        {
            // The summary data is returned as the whole list rather than reduced to its first
            // item.
            return GenericApi.GetResponse<UserIdInfo, OrderSummaryInfo>(ApiDefines.GetOrderSummaryInfo, data);
        }

        #endregion
    }

}
