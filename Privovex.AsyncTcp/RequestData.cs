/*
 * Singleton for the market connection. Request methods encode through PacketAnalysis and send.
 * Where a reply is expected, they return the session id that PacketAnalysis assigned. AnalyzeData
 * receives each decoded packet's kind, body, command byte and session id, unpacks the body by
 * kind, and raises exactly one typed event. Chart-sync and screen-capture sends are stamped with
 * the active room and the logged-in user at the moment of sending.
 */
using System;
using System.Collections.Generic;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.Market;
using Privovex.Models.Other;
using Privovex.Models.Playback;
using Privovex.Utilities.Common;

namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 行情服务器：K 线、分时、行情、指数、成交明细，以及直播间里的图表同步和截屏。
    /// 应答（CommandType.Response）带回请求的会话号，实时数据以 CommandType.ServerPush 推送。
    /// </summary>
    public class RequestData : RequestDataBase
    {
        /// <summary>
        /// Created on the first GetInstance access and then reused.
        /// </summary>
        private static RequestData instance;

        public static RequestData GetInstance
        {
            get { return instance ?? (instance = new RequestData()); }
        }

        #region 事件

        /// <summary>
        /// Pairs the decoded reply with the session id that RequestKLine returned, so a caller can
        /// match a reply to its request.
        /// </summary>
        public event EventHandler<GenericEventArgs<SessionObject<KLineResponse>>> KLineDataReaded;

        public event EventHandler<GenericEventArgs<RealtimeKLineInfo>> RealtimeKLineDataReaded;

        public event EventHandler<GenericEventArgs<SessionObject<TimeSharingDataResponse>>> TimeSharingDataHandler;

        public event EventHandler<GenericEventArgs<RealtimeTimeSharingData>> RealtimeTimeSharingDataReaded;

        public event EventHandler<GenericEventArgs<List<Stock.StockInfo>>> LiveMarketDataReaded;

        public event EventHandler<GenericEventArgs<List<Stock.StockBaseInfo>>> LiveIndexMarketDataReaded;

        public event EventHandler<GenericEventArgs<ResponseDealStreams>> DealStreamsDataReaded;

        /// <summary>
        /// 直播间里主讲人的图表同步数据，第二个参数为同步状态的图表类型
        /// </summary>
        public event EventHandler<GenericEventArgs<SynchronousInfo, GlobalDefines.DrawingType>> SynchronizationDataReaded;

        public event EventHandler<GenericEventArgs<CaptureScreenData>> CaptureScreenDataReaded;

        #endregion

        #region 请求

        /// <summary>
        /// 返回应答将带回的会话号
        /// </summary>
        public int RequestKLine(KLineRequest request)
        {
            int sessionId;
            // The session id is returned even when nothing is sent because no TcpClient is set.
            Send(Analysis.RequestKLine(request, out sessionId));
            return sessionId;
        }

        /// <summary>
        /// 返回应答将带回的会话号
        /// </summary>
        public int RequestTimeSharing(TimeSharingDataRequest request)
        {
            int sessionId;
            Send(Analysis.RequestTimeSharing(request, out sessionId));
            return sessionId;
        }

        public void RequestLiveMarket(ClientRequestLiveMarket market)
        {
            Send(Analysis.RequestLiveMarket(market, 1));
        }

        public void RequestIndexData(IndexRequest index)
        {
            Send(Analysis.RequestIndexData(index, 1));
        }

        public void RequestDealStreamData(RequestDealStream request)
        {
            Send(Analysis.RequestDealStreamData(request, 1));
        }

        /// <summary>
        /// 发送到当前直播间
        /// </summary>
        public void SendSynchronousData(SynchronizationDetail detail)
        {
            // Room and user are read at send time, so a detail built before a room switch goes to
            // the new room.
            Send(Analysis.SendSynchronousData(new SynchronousInfo
            {
                Code = detail.Code,
                RoomId = ActiveRoomId,
                UserId = LoginUserId.ToString(),
                SynchronizationCount = detail.Count,
                SynchronousData = detail.Details
            }, detail.DrawingType));
        }

        public void SendCaptureScreenData(CaptureScreenData data)
        {
            // Overwrites RoomId and UserId on the caller's object before sending.
            data.RoomId = ActiveRoomId;
            data.UserId = LoginUserId.ToString();
            Send(Analysis.SendCaptureScreenData(data));
        }

        /// <summary>
        /// 0 when no room is active.
        /// </summary>
        private static long ActiveRoomId
        {
            get
            {
                var room = DataHub.Broadcast.CurrentRoomInfo.GetInstance.ActiveRoom;
                return room == null ? 0 : room.RoomId;
            }
        }

        #endregion

        public override void AnalyzeData(short kind, byte[] data, byte command, int sessionId)
        {
            // The same kind carries both replies and pushes; only the command byte tells them
            // apart.
            var isPush = command == (byte)GlobalDefines.CommandType.ServerPush;
            // Kinds without a case are ignored.
            switch ((GlobalDefines.Command)kind)
            {
                case GlobalDefines.Command.RequestKLineData:
                    if (isPush)
                    {
                        // Pushes carry no session id, so the event args hold only the data.
                        Raise(RealtimeKLineDataReaded, Analysis.UnpackRealtimeKLine(data));
                    }
                    else
                    {
                        Raise(KLineDataReaded, new SessionObject<KLineResponse>(Analysis.UnpackKLine(data), sessionId));
                    }
                    break;
                case GlobalDefines.Command.RequestTimeSharingData:
                    if (isPush)
                    {
                        Raise(RealtimeTimeSharingDataReaded, Analysis.UnpackRealtimeTimeSharingData(data));
                    }
                    else
                    {
                        Raise(TimeSharingDataHandler, new SessionObject<TimeSharingDataResponse>(Analysis.UnpackTimeSharingData(data), sessionId));
                    }
                    break;
                case GlobalDefines.Command.RequestLiveMarketDetail:
                    Raise(LiveMarketDataReaded, Analysis.UnpackLiveMarket(data));
                    break;
                case GlobalDefines.Command.RequestIndexData:
                    Raise(LiveIndexMarketDataReaded, Analysis.UnpackLiveIndexMarket(data));
                    break;
                case GlobalDefines.Command.RequestDealStream:
                    Raise(DealStreamsDataReaded, Analysis.UnpackDealStream(data));
                    break;
                case GlobalDefines.Command.SendIndividualStockSyncData:
                case GlobalDefines.Command.SendMarketWideSyncData:
                    // Market-wide sync is always given MarketWideTrends without reading the JSON.
                    // Individual-stock sync deserializes SynchronousData as a
                    // SynchronizationDetail to get its type.
                    var info = Analysis.UnPackSynchronizationData(data);
                    // 同步状态的 JSON 带有其图表类型
                    var drawingType = kind == (short)GlobalDefines.Command.SendMarketWideSyncData
                        ? GlobalDefines.DrawingType.MarketWideTrends
                        : info.SynchronousData.DeserializeJson<SynchronizationDetail>().DrawingType;
                    // Raised directly, because the two-value GenericEventArgs does not fit
                    // Raise<T>.
                    var handler = SynchronizationDataReaded;
                    if (handler != null)
                    {
                        handler(this, new GenericEventArgs<SynchronousInfo, GlobalDefines.DrawingType>(info, drawingType));
                    }
                    break;
                case GlobalDefines.Command.SendCaptureScreenData:
                    Raise(CaptureScreenDataReaded, Analysis.UnpackCaptureScreenData(data));
                    break;
            }
        }
    }
}
