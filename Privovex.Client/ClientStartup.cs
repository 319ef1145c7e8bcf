/*
 * Loads startup and per-login data into the shared GlobalData and singletons, and owns the live
 * and market TCP connections. LoadServerList must run before anything that reads
 * GlobalData.ServerList, including Connect. LoadUserData and StartLinks read the current user id,
 * so they belong after login. StopLinks disposes both connections and also runs at the start of
 * StartLinks, and market push events are routed to MarketData.
 */
using System;
using System.Linq;
using Privovex.AsyncTcp;
using Privovex.DataApi;
using Privovex.DataApi.Broadcast;
using Privovex.DataApi.Forecast;
using Privovex.DataApi.System;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.General;
using Privovex.DataHub.Stock;
using Privovex.DataHub.User;
using Privovex.Market.Others;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Services;

namespace Privovex.Client
{
    /// <summary>
    /// 启动时和登录后加载的数据
    /// </summary>
    public static class ClientStartup
    {
        /// <summary>
        /// 行情服务器连上（包括重新连上）时
        /// </summary>
        public static event EventHandler<GenericEventArgs<bool>> MarketConnected = (sender, e) => { };

        /// <summary>
        /// Kept so StopLinks can dispose them; both are null before the first StartLinks and again
        /// after StopLinks.
        /// </summary>
        private static ConnectionManager liveConnection;
        private static ConnectionManager marketConnection;

        /// <summary>
        /// 取服务器列表，接口地址取其中的 API 项
        /// </summary>
        public static void LoadServerList()
        {
            // Keys that do not parse as a ServerType are skipped, and a repeated type overwrites
            // the earlier address.
            foreach (var server in SystemServices.GetServerList(true))
            {
                ServerType type;
                if (Enum.TryParse(server.Key, out type))
                {
                    GlobalData.ServerList[type] = server.Value;
                }
            }

            // Read after the loop because the API address comes from the list that was just
            // loaded.
            ApiDefines.SysVersionConfig = GlobalData.ServerList[ServerType.API];
        }

        /// <summary>
        /// 证券类型、股票列表（及其自动完成词条）和主菜单
        /// </summary>
        public static void LoadSystemData()
        {
            // Stock types and stocks are loaded before the autocomplete entries, which read both;
            // a duplicate Id or Code makes ToDictionary throw, and App reports that as a startup
            // failure.
            GlobalData.StockTypes = SystemServices.GetStockTypeInfos(0).ToDictionary(type => type.Id);
            GlobalData.BriefStocks = SystemServices.GetAllStockInfos(0).ToDictionary(stock => stock.Code);
            GlobalData.MainMenuItems = SystemServices.GetMainMenuItems(0).ToDictionary(item => item.Id);
            // A stock whose type is missing from StockTypes gets an empty type name instead of
            // failing the lookup.
            GlobalData.AutoCompleteEntryList = GlobalData.BriefStocks.Values.Select(stock => new AutoCompleteEntry(stock.BriefName, stock.Code,
                GlobalData.StockTypes.ContainsKey(stock.StockType) ? GlobalData.StockTypes[stock.StockType].BriefName : "", stock.Letter)).ToList();
        }

        /// <summary>
        /// 登录后：用户资料、订阅的房间、收藏的操盘建议和自选股
        /// </summary>
        public static void LoadUserData()
        {
            var userId = CurrentUser.GetInstance.UserId;
            CachedUser.GetInstance.GetUserInfo(userId);
            // 自己的直播间：课程查询和开课都读它，没有直播间时为 null
            CurrentRoomInfo.GetInstance.MyRoom = Room.GetMyRoom(new UserIdInfo { UserId = userId }).FirstOrDefault();

            // One query carrying the user id is reused for both the subscribed rooms and the
            // favorite forecasts.
            var query = new RequestTimestampWithUserId { UserId = userId };
            // Cleared before the update so entries from a previous login do not carry over; only
            // rooms whose Flag equals 1 are passed on, and the same rule applies to forecasts
            // below.
            GlobalData.SubscribedRooms.Clear();
            BroadcastRoomService.UpdateSubscribedRooms(Room.GetSubscribedRoomBriefList(query)
                .Where(room => room.Flag == 1).Select(room => room.RoomId).ToList());
            GlobalData.FavoriteForecasts.Clear();
            FavoriteForecastService.UpdateFavoriteForecasts(ForecastManager.GetFavoriteBriefForecasts(query)
                .Where(item => item.Flag == 1).Select(item => item.Itemid).ToList());
            CustomStockService.LoadCustomedStocks();
        }

        /// <summary>
        /// 登录后：连接直播服务器和行情服务器，行情推送交给 MarketData
        /// </summary>
        public static void StartLinks()
        {
            // Closing any earlier connections first means a repeated call, such as after logging
            // in again, does not leave old clients open.
            StopLinks();
            liveConnection = Connect(RequestDataLive.GetInstance, ServerType.LIVE, "直播服务器");
            marketConnection = Connect(RequestData.GetInstance, ServerType.Market, "行情服务器");

            // Forwards the market connection's connect event to MarketConnected; because that
            // event starts with an empty handler, invoking it never hits null.
            marketConnection.connectServerHandler += (sender, e) => MarketConnected(sender, e);
            var market = RequestData.GetInstance;
            // Each handler is removed before it is added, so repeated StartLinks calls do not
            // stack duplicate subscriptions on the shared RequestData instance.
            market.LiveMarketDataReaded -= MarketData.GetInstance.OnLiveMarketDataReaded;
            market.LiveMarketDataReaded += MarketData.GetInstance.OnLiveMarketDataReaded;
            market.LiveIndexMarketDataReaded -= MarketData.GetInstance.OnLiveIndexMarketDataReaded;
            market.LiveIndexMarketDataReaded += MarketData.GetInstance.OnLiveIndexMarketDataReaded;
            market.DealStreamsDataReaded -= MarketData.GetInstance.OnDealStreamsDataReaded;
            market.DealStreamsDataReaded += MarketData.GetInstance.OnDealStreamsDataReaded;
        }

        /// <summary>
        /// 注销时断开两条连接
        /// </summary>
        public static void StopLinks()
        {
            // Either connection is null when StartLinks has not run yet.
            foreach (var connection in new[] { liveConnection, marketConnection })
            {
                if (connection != null)
                {
                    connection.Dispose();
                }
            }

            liveConnection = marketConnection = null;
            // The shared request objects are marked as not connected until the next StartLinks.
            RequestDataLive.GetInstance.Connected = false;
            RequestData.GetInstance.Connected = false;
        }

        /// <summary>
        /// Stamps the request object with the current user id, so it only makes sense after login.
        /// It gives the object a new TCP client for the server type's address and wraps the object,
        /// its client and its Analysis in a manager with a display name.
        /// </summary>
        private static ConnectionManager Connect(RequestDataBase requestData, ServerType server, string name)
        {
            requestData.LoginUserId = CurrentUser.GetInstance.UserId;
            requestData.TcpClient = new AsyncTcpClient(GlobalData.ServerList[server]);
            return new ConnectionManager(requestData, requestData.TcpClient, requestData.Analysis, name);
        }
    }
}
