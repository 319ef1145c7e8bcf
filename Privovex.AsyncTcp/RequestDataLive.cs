/*
 * Singleton for the live connection. Outgoing room actions are built as LiveSessionManagement
 * objects and all pass through SendSession. Incoming packets of LiveSessionKind are UTF-8 JSON.
 * AnalyzeSession dispatches them on SendCommand and deserializes the nested Json into the type
 * each event expects. Letters, group messages and broadcast time are unpacked by PacketAnalysis.
 * All events fire on the receiving thread.
 */
using System;
using System.Text;
using Privovex.Models;
using Privovex.Models.Broadcast;
using Privovex.Models.EventArg;
using Privovex.Utilities.Common;

namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 直播服务器：直播间会话（业务类型 10005，LiveSessionManagement 的 JSON，SendCommand 区分请求和推送）、直播时间、私信和群消息
    /// </summary>
    public class RequestDataLive : RequestDataBase
    {
        /// <summary>
        /// 直播间会话的业务类型
        /// </summary>
        public const short LiveSessionKind = 10005;

        /// <summary>
        /// Created on the first GetInstance access and then reused.
        /// </summary>
        private static RequestDataLive instance;

        public static RequestDataLive GetInstance
        {
            get { return instance ?? (instance = new RequestDataLive()); }
        }

        /// <summary>
        /// 最近请求进入的直播间
        /// </summary>
        public int RoomId { get; private set; }

        #region 事件

        /// <summary>
        /// 进入直播间的应答，Code 不为 0 时 Msg 为原因
        /// </summary>
        public event EventHandler<GenericEventArgs<LiveSessionManagement>> EnterRoomHandler;

        /// <summary>
        /// 直播操作的通知，Json 为 ResponseOperateLive
        /// </summary>
        public event EventHandler<GenericEventArgs<LiveSessionManagement>> PlayControlHandler;

        public event EventHandler<GenericEventArgs<OnlineUsers>> UpdateUserListHandler;

        public event EventHandler<GenericEventArgs<RoomMessage>> RoomInfoHandler;

        /// <summary>
        /// 进入直播间后的聊天记录
        /// </summary>
        public event EventHandler<GenericEventArgs<ChatInfoList>> ReceivedRoomChatListHandler;

        /// <summary>
        /// 直播间里新的聊天
        /// </summary>
        public event EventHandler<GenericEventArgs<ChatInfoList>> ReceivedChatInfoHandler;

        public event EventHandler<GenericEventArgs<CourseNoticeInfo>> CourseNoticeHandler;

        /// <summary>
        /// 直播间的点赞或分享
        /// </summary>
        public event EventHandler<GenericEventArgs<RaisePraise>> RaisePraiseHandler;

        /// <summary>
        /// 直播已进行的时间（开始直播时和直播中进入时推送）
        /// </summary>
        public event EventHandler<GenericEventArgs<BroadcastRoomTimeInfo>> PlayTimeHandler;

        public event EventHandler<GenericEventArgs<LetterDownward>> LetterReaded;

        public event EventHandler<GenericEventArgs<PacketMessageInfo>> GroupMessageReaded;

        #endregion

        #region 请求

        public void OperateRoom(OperateRoomType type, int roomId, string password)
        {
            // Recorded before sending, on Leave as well, and whatever the server replies. Later
            // OperateBroadcast, Chat and RequestKickPlayer calls target this id.
            RoomId = roomId;
            // Any type other than Join sends Leave. The password travels in Data.
            SendSession(new LiveSessionManagement
            {
                SendCommand = (int)(type == OperateRoomType.Join ? PacketEnum.SendCommand.Join : PacketEnum.SendCommand.Leave),
                RoomNumber = roomId,
                Data = password
            });
        }

        /// <summary>
        /// data 为课程编号（可为空）
        /// </summary>
        public void OperateBroadcast(OperateBroadcastType type, int? data)
        {
            // A null course number is sent as 0.
            SendSession(new LiveSessionManagement
            {
                SendCommand = (int)PacketEnum.SendCommand.OpeLive,
                Code = (int)type,
                CourseNumber = data ?? 0,
                RoomNumber = RoomId
            });
        }

        public void Chat(string text)
        {
            SendSession(new LiveSessionManagement
            {
                SendCommand = (int)PacketEnum.SendCommand.SendToAll,
                Msg = text,
                RoomNumber = RoomId
            });
        }

        public void PraiseOrShareRoom(RoomShareType type, int roomId)
        {
            // Uses the roomId argument, not the recorded RoomId.
            SendSession(new LiveSessionManagement
            {
                SendCommand = (int)PacketEnum.SendCommand.PraisesShares,
                Code = (int)type,
                RoomNumber = roomId
            });
        }

        public void RequestKickPlayer(int playerId)
        {
            // The player id is sent as a string in Data. The same UpdateState command arrives
            // inbound as room info.
            SendSession(new LiveSessionManagement
            {
                SendCommand = (int)PacketEnum.SendCommand.UpdateState,
                Data = playerId.ToString(),
                RoomNumber = RoomId
            });
        }

        public void RequestLetter(int fromId, int toId, EntityMmsChatInfo message)
        {
            Send(Analysis.RequestLetter(fromId, toId, message));
        }

        public void RequestGroupMessage(int fromId, int toId, Models.Message.MessageInfo message)
        {
            Send(Analysis.RequestGroupMessage(fromId, toId, message));
        }

        private void SendSession(LiveSessionManagement session)
        {
            // Every outgoing session is stamped with this SendKind, overwriting any value the
            // caller set.
            session.SendKind = (int)PacketEnum.SendKind.SendCommand;
            Send(Analysis.RequestLiveSession(session));
        }

        #endregion

        public override void AnalyzeData(short kind, byte[] data, byte command, int sessionId)
        {
            switch (kind)
            {
                case LiveSessionKind:
                    // An empty body is skipped. Otherwise the whole body is decoded as UTF-8 JSON.
                    if (data.Length > 0)
                    {
                        AnalyzeSession(HandleJson.DeserializeJson<LiveSessionManagement>(Encoding.UTF8.GetString(data)));
                    }
                    break;
                case (short)GlobalDefines.Command.RequestLetter:
                    // 发信的应答只有一个状态字节，收到的私信是服务器推送
                    if (command == (byte)GlobalDefines.CommandType.ServerPush)
                    {
                        Raise(LetterReaded, Analysis.UnpackLetter(data));
                    }
                    break;
                case (short)GlobalDefines.Command.RequestGroupMessage:
                    Raise(GroupMessageReaded, Analysis.UnpackGroupMessage(data));
                    break;
                case (short)GlobalDefines.Command.SendBroadcastTimeData:
                    Raise(PlayTimeHandler, Analysis.UnpackBroadcastTime(data));
                    break;
            }
        }

        private void AnalyzeSession(LiveSessionManagement session)
        {
            // SendCommand values without a case, such as the outgoing commands, are ignored.
            // Joined and OpeLived pass the whole session on; the others deserialize its Json.
            switch ((PacketEnum.SendCommand)session.SendCommand)
            {
                case PacketEnum.SendCommand.Joined:
                    Raise(EnterRoomHandler, session);
                    break;
                case PacketEnum.SendCommand.OpeLived:
                    Raise(PlayControlHandler, session);
                    break;
                case PacketEnum.SendCommand.RoomUsersList:
                    Raise(UpdateUserListHandler, HandleJson.DeserializeJson<OnlineUsers>(session.Json));
                    break;
                case PacketEnum.SendCommand.UpdateState:
                    Raise(RoomInfoHandler, HandleJson.DeserializeJson<RoomMessage>(session.Json));
                    break;
                case PacketEnum.SendCommand.SendChatList:
                    Raise(ReceivedRoomChatListHandler, HandleJson.DeserializeJson<ChatInfoList>(session.Json));
                    break;
                case PacketEnum.SendCommand.RoomMessage:
                    Raise(ReceivedChatInfoHandler, HandleJson.DeserializeJson<ChatInfoList>(session.Json));
                    break;
                case PacketEnum.SendCommand.PraisesSharesed:
                    Raise(RaisePraiseHandler, HandleJson.DeserializeJson<RaisePraise>(session.Json));
                    break;
                // SendToOne messages carry course notices.
                case PacketEnum.SendCommand.SendToOne:
                    Raise(CourseNoticeHandler, HandleJson.DeserializeJson<CourseNoticeInfo>(session.Json));
                    break;
            }
        }
    }
}
