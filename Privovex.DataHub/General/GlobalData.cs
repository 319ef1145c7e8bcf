/*
 * Process-wide static caches for servers, stock summaries keyed by code, menu items, the user's
 * custom stocks, favourite forecasts, subscribed rooms and stock types, plus an autocomplete list.
 */
using System.Collections.Generic;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Stock;
using Privovex.Models.System;

namespace Privovex.DataHub.General
{
    /// <summary>
    /// Every field is public, static and mutable; StockHelper and GroupStock read BriefStocks and
    /// CustomedStocks directly, and AutoCompleteEntryList, unlike the others, starts as null.
    /// </summary>
    public class GlobalData
    {
        #region 全局数据

        /// <summary>
        /// Starts empty; reading a ServerType that was never added through the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<ServerType, string> ServerList = new Dictionary<ServerType, string>();

        /// <summary>
        ///     存储简化股票信息的字典
        ///     key=stockcode,用户查找指定code的股票简要信息。
        /// </summary>
        public static Dictionary<string, StockBriefInfo> BriefStocks = new Dictionary<string, StockBriefInfo>();

        /// <summary>
        ///     存储所有main manu信息。
        /// </summary>
        public static Dictionary<int, Models.Other.MainMenuItem> MainMenuItems = new Dictionary<int, Models.Other.MainMenuItem>();

        /// <summary>
        ///     存储自定义股票的字典
        /// </summary>
        public static List<string> CustomedStocks = new List<string>();

        /// <summary>
        ///     当前用户收藏的大预测列表
        /// </summary>
        public static List<int> FavoriteForecasts = new List<int>();

        /// 当前用户订阅的聊天室列表
        public static List<int> SubscribedRooms = new List<int>();

        /// <summary>
        ///     当前缓存的stock type
        /// </summary>
        public static Dictionary<int, StockTypeInfo> StockTypes = new Dictionary<int, StockTypeInfo>();

        /// <summary>
        ///     自动完成
        /// </summary>
        public static List<Models.Other.AutoCompleteEntry> AutoCompleteEntryList;
        #endregion
    }
}
