/*
 * Singleton for the room lifecycle. RequestEnterRoom leaves the current room, hooks the
 * RoomManager, room control and chart-sync handlers onto RequestDataLive and RequestData, and then
 * asks to join. Once joining succeeds, OnRequestEnterRoomHandler records the active room and hands
 * display to the UI thread. LeaveRoom undoes this in reverse order. Outgoing chart sync and screen
 * frames go both to the server and to PlaybackFileSaverService. SendReplayData pushes recorded
 * entries back through the same send paths.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using GalaSoft.MvvmLight.Messaging;
using Privovex.AsyncTcp;
using Privovex.BroadcastRoom.ViewModels;
using Privovex.BroadcastRoom.ViewModels.Course;
using Privovex.BroadcastRoom.Views;
using Privovex.DataHub.Broadcast;
using Privovex.Models;
using Privovex.Models.Broadcast;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Playback;
using Privovex.Services;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.Common
{
    /// <summary>
    /// 直播间的协调者：请求进入直播间时把 RoomManager 和房间界面（播放控制、聊天、观众、图表）的处理
    /// 接到直播连接的事件上，离开时解除；进入成功后显示房间详情；录制时保存发出的同步数据，回放时再发回房间。
    /// </summary>
    public class BroadcastInfo
    {
        private static BroadcastInfo instance;
        /// <summary>
        /// Created on first access and reused for every room.
        /// </summary>
        private BroadcastRoomControl roomControl;

        private BroadcastInfo()
        {
            // One RoomManager is kept across all rooms.
            MyRoomManager = new RoomManager();
            // 未进入直播间时也要收到课程通知
            RequestDataLive.GetInstance.CourseNoticeHandler += MyRoomManager.OnCourseNotice;
            // A shutdown message makes this object leave the current room.
            Messenger.Default.Register<BroadcastRoomShuttingDownMessage>(this, message => LeaveRoom());
        }

        public static BroadcastInfo GetInstance
        {
            get { return instance ?? (instance = new BroadcastInfo()); }
        }

        /// <summary>
        /// 进入了直播间；参数为是否从另一个直播间切换过来
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> EnterRoomHandler;

        public RoomManager MyRoomManager { get; private set; }

        /// <summary>
        /// 直播间详情界面，只有一个
        /// </summary>
        public BroadcastRoomControl CurrentBroadcastRoomControl
        {
            get { return roomControl ?? (roomControl = new BroadcastRoomControl()); }
        }

        /// <summary>
        /// 本机在直播间里的状态，由播放控制设置
        /// </summary>
        public BroadcastState CurrentBroadcastState { get; set; }

        /// <summary>
        /// 本机用户正在直播（讲话或暂停）
        /// </summary>
        public bool IsInBroadcast
        {
            get { return CurrentBroadcastState == BroadcastState.SPEAKER || CurrentBroadcastState == BroadcastState.PAUSE; }
        }

        /// <summary>
        /// 请求进入直播间，先离开当前的直播间；没有给出房间时进入自己的直播间，给出课程时进入后开始该课程
        /// </summary>
        public void RequestEnterRoom(RoomDetail room = null, string password = "", CourseViewModel course = null)
        {
            // With no room given and no room of the user's own, the call does nothing and does not
            // leave the current room.
            room = room ?? CurrentRoomInfo.GetInstance.MyRoom;
            if (room == null)
            {
                return;
            }
            // Captured before LeaveRoom clears ActiveRoom.
            MyRoomManager.IsSwitchRoom = CurrentRoomInfo.GetInstance.ActiveRoom != null;
            // Must come before AttachEvent, because LeaveRoom detaches every handler and would
            // otherwise remove the new ones.
            LeaveRoom();
            MyRoomManager.SelectedCourseViewModel = course;
            // Handlers are hooked before the join request goes out, so the reply cannot arrive
            // unheard.
            AttachEvent(true);
            MyRoomManager.RequestEnterRoom(room, password);
        }

        /// <summary>
        /// 进入直播间成功（在接收线程上）：记下当前房间和房间状态，到界面线程上显示房间
        /// </summary>
        public void OnRequestEnterRoomHandler(object sender, LiveSessionManagement liveMessage)
        {
            // The requested room becomes active only here, so a failed join leaves ActiveRoom null
            // after the earlier LeaveRoom.
            CurrentRoomInfo.GetInstance.ActiveRoom = MyRoomManager.RequestRoomInfo;
            // An empty Json keeps the previous RoomInfo.
            if (!string.IsNullOrEmpty(liveMessage.Json))
            {
                MyRoomManager.RoomInfo = HandleJson.DeserializeJson<RoomMessage>(liveMessage.Json);
            }
            ShowRoom();
        }

        private void ShowRoom()
        {
            // Queued to the UI thread; the receive thread returns at once.
            CurrentBroadcastRoomControl.Dispatcher.BeginInvoke(new Action(() =>
            {
                CurrentBroadcastRoomControl.SetupRoom(MyRoomManager);
                // 先从上次放置它的模块取下，再由显示直播间的模块放入
                CurrentBroadcastRoomControl.SetCurrentParentModule(MainViewType.BroadcastRoom);
                // 先让仪表盘打开直播间模块（它会显示列表），再转到房间详情
                var handler = EnterRoomHandler;
                if (handler != null)
                {
                    handler(this, new GenericEventArgs<bool>(MyRoomManager.IsSwitchRoom));
                }
                Messenger.Default.Send(new BroadcastRoomNavigateMessage(BroadcastRoomViewType.直播间详情.ToString(), null, false));
            }));
        }

        public void UnAttachEvent()
        {
            AttachEvent(false);
        }

        /// <summary>
        /// 先全部解除，attach 时再接上
        /// </summary>
        private void AttachEvent(bool attach)
        {
            var live = RequestDataLive.GetInstance;
            var data = RequestData.GetInstance;
            var room = CurrentBroadcastRoomControl;
            // Reading CurrentBroadcastRoomControl creates the control if it does not exist yet.
            var sync = room.Chart.CurrentSynchronizationManager;
            // Removing a handler that is not subscribed does nothing, so repeated calls never
            // stack subscriptions.
            live.EnterRoomHandler -= MyRoomManager.OnResponseEnterRoom;
            live.UpdateUserListHandler -= MyRoomManager.OnUpdateUserList;
            live.UpdateUserListHandler -= room.OnUpdateUserList;
            live.RoomInfoHandler -= MyRoomManager.OnGetRoomInfo;
            live.ReceivedRoomChatListHandler -= MyRoomManager.OnGetChatList;
            live.PlayControlHandler -= room.PlayControl.OnPlayControl;
            live.RaisePraiseHandler -= room.PlayViewModel.OnRaisePraise;
            live.PlayTimeHandler -= MyRoomManager.OnGetPlayTime;
            live.PlayTimeHandler -= room.PlayControl.OnUpdatePlayTime;
            data.SynchronizationDataReaded -= MyRoomManager.OnReceiveSynchronousData;
            data.CaptureScreenDataReaded -= MyRoomManager.OnGetCaptureImageData;
            data.CaptureScreenDataReaded -= sync.OnReceiveCaptureImage;
            sync.SynchronizationDataSent -= OnSynchronizationDataSent;
            // Runs on both the attach and detach paths.
            room.Chat.LeaveRoom();
            if (!attach)
            {
                return;
            }
            // Removed and then re-added, so exactly one subscription remains besides the one from
            // the constructor.
            live.CourseNoticeHandler -= MyRoomManager.OnCourseNotice;
            live.CourseNoticeHandler += MyRoomManager.OnCourseNotice;
            live.EnterRoomHandler += MyRoomManager.OnResponseEnterRoom;
            live.UpdateUserListHandler += MyRoomManager.OnUpdateUserList;
            live.UpdateUserListHandler += room.OnUpdateUserList;
            live.RoomInfoHandler += MyRoomManager.OnGetRoomInfo;
            live.ReceivedRoomChatListHandler += MyRoomManager.OnGetChatList;
            live.PlayControlHandler += room.PlayControl.OnPlayControl;
            live.RaisePraiseHandler += room.PlayViewModel.OnRaisePraise;
            live.PlayTimeHandler += MyRoomManager.OnGetPlayTime;
            live.PlayTimeHandler += room.PlayControl.OnUpdatePlayTime;
            data.SynchronizationDataReaded += MyRoomManager.OnReceiveSynchronousData;
            data.CaptureScreenDataReaded += MyRoomManager.OnGetCaptureImageData;
            data.CaptureScreenDataReaded += sync.OnReceiveCaptureImage;
            sync.SynchronizationDataSent += OnSynchronizationDataSent;
            // 在请求进入之前，以收到进入后的聊天记录
            room.Chat.EnterRoom();
        }

        /// <summary>
        /// 离开当前直播间：结束讲话、收听或回放，告诉服务器，解除事件
        /// </summary>
        private void LeaveRoom()
        {
            var room = CurrentRoomInfo.GetInstance.ActiveRoom;
            if (room == null)
            {
                // Not in a room, so no leave is sent.
                return;
            }
            // Order: the room control first, then the handlers, then the server notice, and
            // ActiveRoom last.
            CurrentBroadcastRoomControl.LeaveRoom();
            UnAttachEvent();
            // OperateRoom also sets RoomId to this room.
            RequestDataLive.GetInstance.OperateRoom(OperateRoomType.Leave, room.RoomId, string.Empty);
            // With no active room, later RequestData sync sends carry room id 0.
            CurrentRoomInfo.GetInstance.ActiveRoom = null;
        }

        /// <summary>
        /// 发出的图表同步数据交给录制（只在录制时写入文件）
        /// </summary>
        private void OnSynchronizationDataSent(object sender, GenericEventArgs<SynchronizationDetail> e)
        {
            // Serialized JSON is stored as UTF-8. SendReplayData reverses exactly this step.
            PlaybackFileSaverService.GetInstance.WriteSynchronousData(Encoding.UTF8.GetBytes(HandleJson.SerializeJson(e.Data)), Synchronization.SynchronizationDetail);
        }

        /// <summary>
        /// 截图直播的一帧（在截图线程上）：直播时压缩后发到直播间，录制时也保存
        /// </summary>
        public void OnCaptureImage(object sender, ref Bitmap bitmap)
        {
            // Frames are sent only while the state is SPEAKER or PAUSE.
            if (!IsInBroadcast)
            {
                return;
            }
            using (var stream = new MemoryStream())
            {
                // leaveOpen is true, so disposing the gzip stream flushes into the MemoryStream
                // before ToArray reads it.
                using (var zip = new GZipStream(stream, CompressionLevel.Fastest, true))
                {
                    bitmap.Save(zip, ImageFormat.Jpeg);
                }
                var data = stream.ToArray();
                // The same compressed bytes are sent and recorded, so replay can send them
                // unchanged.
                RequestData.GetInstance.SendCaptureScreenData(new CaptureScreenData { BufferSize = data.Length, ImageBytes = data });
                PlaybackFileSaverService.GetInstance.WriteSynchronousData(data, Synchronization.CaptureScreenImage);
            }
        }

        /// <summary>
        /// 回放：把录制的同步数据发回当前直播间
        /// </summary>
        public void SendReplayData(Synchronization type, byte[] data)
        {
            // Other types are ignored.
            switch (type)
            {
                case Synchronization.SynchronizationDetail:
                    // Goes through SendSynchronousData, so the replayed detail is addressed to the
                    // currently active room and user, not the ones at recording time.
                    RequestData.GetInstance.SendSynchronousData(HandleJson.DeserializeJson<SynchronizationDetail>(Encoding.UTF8.GetString(data)));
                    break;
                case Synchronization.CaptureScreenImage:
                    RequestData.GetInstance.SendCaptureScreenData(new CaptureScreenData { BufferSize = data.Length, ImageBytes = data });
                    break;
            }
        }
    }
}
