/*
 * Wraps the forecast-related server commands as static methods that each pair an ApiDefines
 * command id with a request object and pass both to GenericApi. Commands that only need to succeed
 * go through RequestData, which returns nothing and throws when the server reports failure.
 * Commands that yield data go through GetResponse, which returns the server's list. Count and
 * single-item methods keep only the first element of that list, while list methods return it
 * whole. The class holds no state, so its methods can be called in any order.
 */
using Privovex.DataApi.HttpRequest;
using Privovex.Models.Forecast;
using Privovex.Models.Other;
using Privovex.Utilities.Common;
using System.Collections.Generic;

namespace Privovex.DataApi.Forecast
{
    public static class ForecastManager
    {
        public static void PublishForecast(PublishedForecast forecast)
        {
            GenericApi.RequestData(ApiDefines.PublishForecast, forecast);
        }

        public static ForecastItem GetForecast(int id)
        {
            // The id is wrapped in an IdInfo so that it is sent as a serialised object. The server
            // answers with a list, and only its first item is kept.
            var result = GenericApi.GetResponse<IdInfo, ForecastItem>(ApiDefines.GetForecast, new IdInfo { Id = id });

            // If the server returns an empty list, this indexer throws ArgumentOutOfRangeException
            // instead of returning null.
            return result[0];
        }

        /// <summary>
        /// 获取所有预测的数量
        /// </summary>
        /// <returns></returns>
        public static int GetForecastCount(RequestInfoList query)
        {
            // Counts come back wrapped like any other payload, as a list of int whose first
            // element is the total. For example, Data [42] gives 42.
            var result = GenericApi.GetResponse<RequestInfoList, int>(ApiDefines.GetForecastsCount, query);

            return result[0];
        }

        /// <summary>
        /// 获取所有推荐的预测
        /// </summary>
        /// <returns></returns>
        public static List<ForecastItem> GetForecasts(RequestInfoList query)
        {
            // The list is returned exactly as the server sent it, with no filtering or reordering
            // here.
            return GenericApi.GetResponse<RequestInfoList, ForecastItem>(ApiDefines.GetForecastList, query);
        }

        /// <summary>
        /// 预测形成评论
        /// </summary>
        /// <param name="comment"></param>
        public static void CommentForecast(SubmittedForecastComment comment)
        {
            GenericApi.RequestData(ApiDefines.CommentForecast, comment);
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ResponseUploadImage UpdateForecastImage(UploadImage data)
        {
            // This follows the same single-item pattern as GetForecast: the upload reply is the
            // first element of the returned list.
            var result = GenericApi.GetResponse<UploadImage,ResponseUploadImage>(ApiDefines.UpdateForecastImage, data);

            return result[0];
        }

        /// <summary>
        /// 获取所有预测的评论数量
        /// </summary>
        /// <returns></returns>
        public static int GetForecastCommentCount(RequestForecastComments query)
        {
            // This count uses the same request type as GetForecastComments, so one
            // RequestForecastComments value can be sent to both commands.
            var result = GenericApi.GetResponse<RequestForecastComments, int>(ApiDefines.GetForecastCommentsCount, query);
            return result[0];
        }

        /// <summary>
        /// 获取所有预测的评论数据
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static List<ForecastComment> GetForecastComments(RequestForecastComments query)
        {
            return GenericApi.GetResponse<RequestForecastComments, ForecastComment>(ApiDefines.GetForecastCommentList, query);
        }

        /// <summary>
        /// 推荐和分享预测
        /// </summary>
        public static void PraiseOrShareForecast(ForecastPraiseOrShare operation)
        {
            // Praise and share go through one command, and failure shows up only as an exception
            // from RequestData.
            GenericApi.RequestData(ApiDefines.UserPraiseOrShareForecast, operation);
        }

        /// <summary>
        /// 删除预测，未发布的列表预测
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteForecast(int id)
        {
            // Only the id is sent, wrapped in IdInfo as in GetForecast, and success is signalled
            // only by the absence of an exception.
            GenericApi.RequestData(ApiDefines.DeleteForecast, new IdInfo { Id = id });
        }

        /// <summary>
        /// 创建收藏预测
        /// </summary>
        /// <param name="favorite"></param>
        /// <returns></returns>
        public static RequestTimestamp FavoriteForecast(ForecastFavorite favorite)
        {
            // Marking a favourite returns a RequestTimestamp taken from the first element of the
            // reply.
            var result = GenericApi.GetResponse<ForecastFavorite, RequestTimestamp>(ApiDefines.MarkForecastFavorite, favorite);

            return result[0];
        }
        
        public static List<ResponseFavoriteBriefForecast> GetFavoriteBriefForecasts(RequestTimestampWithUserId query)
        {
            return GenericApi.GetResponse<RequestTimestampWithUserId, ResponseFavoriteBriefForecast>(ApiDefines.GetFavoriteBriefForecastList, query);
        }

        /// <summary>
        /// 获取数据收藏数量
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static int GetForecastFavoriteCount(RequestUserInfo query)
        {
            // This count pairs with GetFavoriteForecasts, and both take a RequestUserInfo query.
            var result = GenericApi.GetResponse<RequestUserInfo, int>(ApiDefines.GetFavoriteForecastCount, query);
            return result[0];
        }

        /// <summary>
        /// 获取预测列表
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static List<ForecastItem> GetFavoriteForecasts(RequestUserInfo query)
        {
            return GenericApi.GetResponse<RequestUserInfo, ForecastItem>(ApiDefines.GetFavoriteForecastList, query);
        }

        /// <summary>
        /// 获取发布的预测列表数量
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static int GetPublishedForecastCount(RequestUserInfo query)
        {
            // Published forecasts use the same RequestUserInfo query type as the favourite
            // methods, but different command ids.
            var result = GenericApi.GetResponse<RequestUserInfo, int>(ApiDefines.GetPublishedForecastCount, query);
            return result[0];
        }

        /// <summary>
        /// 获取已发布的预测列表
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static List<ForecastItem> GetPublishedForecastList(RequestUserInfo query)
        {
            return GenericApi.GetResponse<RequestUserInfo, ForecastItem>(ApiDefines.GetPublishedForecastList, query);
        }

        /// <summary>
        /// 删除发布的预测
        /// </summary>
        /// <param name="data"></param>
        public static void DeletePublishedForecast(IdInfo data)
        {
            // Unlike DeleteForecast, this takes a ready-built IdInfo and uses the separate
            // DeletePublishedForecast command.
            GenericApi.RequestData(ApiDefines.DeletePublishedForecast, data);
        }
    }
}
