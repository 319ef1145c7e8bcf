/*
 * Holds the state of the room the client asks to enter and caches the latest data the server
 * pushes about it. RequestEnterRoom records the room and sends the enter request through
 * RequestDataLive. OnResponseEnterRoom handles the reply: it detaches BroadcastInfo events on
 * failure, or marks the client as in the room and hands the reply to BroadcastInfo. The other
 * handlers each overwrite one cached property with the newest payload. OnCourseNotice acts on a
 * notice only while the client has not yet entered a room.
 */
using GalaSoft.MvvmLight.Messaging;
using Privovex.Audio;
using Privovex.AsyncTcp;
using Privovex.BroadcastRoom.ViewModels.Course;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.Broadcast;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Models.Other;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.General;

namespace Privovex.BroadcastRoom.Common
{
	/// <summary>
	/// 加入直播间时，由RoomManager请求进入直播间，并保存直播间的相关信息。
	/// </summary>
	public class RoomManager
	{
		#region 属性
		/// <summary>
		/// 当前客户端请求的直播间的信息。
		/// </summary>
		public RoomDetail RequestRoomInfo { get; set; }
		/// <summary>
		/// 当前客户端请求的直播间的用户列表。
		/// </summary>
		public OnlineUsers Users { get; set; }
		///直播成功开始后，服务端发送直播的时间信息
		public BroadcastRoomTimeInfo BroadcastRoomTime { get; set; }
        public RoomMessage RoomInfo { get; set; }
        public ChatInfoList ChatList { get; set; }
        /// <summary>
        /// Public fields, not properties. OnReceiveSynchronousData sets both together.
        /// OnGetCaptureImageData changes only the drawing type, so SynchronousData keeps the
        /// previous sync payload.
        /// </summary>
        public SynchronousInfo SynchronousData;
		public DrawingType SynchronousDrawingType;

        /// <summary>
        /// 从服务端收到的最后截取的屏幕图像。
        /// </summary>
	    public CaptureScreenData CaptureScreenData { get; set; }

	    #endregion

		#region 请求进入直播间
		/// <summary>
		/// 是否已进入直播间。
		/// </summary>
		private bool IsInRoom { get; set; }
        /// <summary>
        /// 是否从另一个直播间切换过来
        /// </summary>
        public bool IsSwitchRoom { get; set; }
		/// <summary>
		/// 是否处于正在切换直播间的过程中。
		/// </summary>
		public bool IsSwitchingInRoom { get; set; }
		public bool IsOwnRoom { get; set; }
		public string Code { get; set; }
		/// <summary>
		/// 请求进入直播间。
		/// </summary>
		public void RequestEnterRoom(RoomDetail room, string password = "")
		{
			// Stored before the request goes out because OnResponseEnterRoom logs and stops when
			// this is still null; a second request before the reply overwrites it.
			RequestRoomInfo = room;

			// The password is forwarded exactly as given; this class does no checking of its own.
			RequestDataLive.GetInstance.OperateRoom(OperateRoomType.请求进入直播间, room.RoomId, password);
		}

		/// <summary>
		/// 请求进入直播间的应答。
		/// </summary>
		public void OnResponseEnterRoom(object sender, GenericEventArgs<LiveSessionManagement> e)
		{
			// Removing itself first means this handler processes one reply, success or failure; a
			// later enter request needs it attached to EnterRoomHandler again.
			RequestDataLive.GetInstance.EnterRoomHandler -= OnResponseEnterRoom;

            LiveSessionManagement liveMessage = e.Data;

			// Any nonzero code counts as failure; the reply's message text is both logged and
			// shown to the user.
			if (liveMessage.Code != 0)
			{
				// 如果进入直播间请求失败时，将解除事件的关联。
				BroadcastInfo.GetInstance.UnAttachEvent();

                Log4NetLogger.GetInstance.Logger.Error(liveMessage.Msg);
                System.Windows.MessageBox.Show(e.Data.Msg);

				return;
			}

			if (RequestRoomInfo == null)
			{
			    Log4NetLogger.GetInstance.Logger.Error("没有记录所请求的直播间信息。");

				return;
			}
		    // IsInRoom is set only here and is never reset in this class, so after the first
		    // successful entry OnCourseNotice ignores every later notice.
		    IsInRoom = true;

			//直播间信息包括：直播间、房主和在线用户的信息
		    BroadcastInfo.GetInstance.OnRequestEnterRoomHandler(this, liveMessage);
		}
		#endregion

		#region 用户事件
        /// <summary>
        /// 更新直播间用户列表
        /// </summary>
        public void OnUpdateUserList(object sender, GenericEventArgs<OnlineUsers> e)
        {
            Users = e.Data;
        }
        /// <summary>
        /// 直播间主播的状态
        /// </summary>
        public void OnGetRoomInfo(object sender, GenericEventArgs<RoomMessage> e)
        {
            RoomInfo = e.Data;
        }
        /// <summary>
        /// 直播间请求聊天室列表
        /// </summary>
        public void OnGetChatList(object sender, GenericEventArgs<ChatInfoList> e)
        {
            ChatList = e.Data;
        }

        /// <summary>
        /// 直播间播放时间
        /// </summary>
        public void OnGetPlayTime(object sender, GenericEventArgs<BroadcastRoomTimeInfo> e)
        {
            BroadcastRoomTime = e.Data;
        }
        /// <summary>
        ///直播间同步数据
        /// </summary>
        public void OnReceiveSynchronousData(object sender, GenericEventArgs<SynchronousInfo,DrawingType> e)
        {
            // Data2 carries the drawing type and Data1 the sync payload.
            SynchronousDrawingType = e.Data2;
            SynchronousData = e.Data1;
        }
        public void OnGetCaptureImageData(object sender, GenericEventArgs<CaptureScreenData> e)
        {
            // A captured screen image marks the sync content as a picture until the next sync data
            // replaces the drawing type.
            SynchronousDrawingType=DrawingType.Pic;
            CaptureScreenData = e.Data;
        }

        #endregion

        #region 课程通知

        /// <summary>
        /// 服务端根据是否未进入的房间推送的通知。
        /// </summary>
        public CourseNoticeInfo CourseNotice { get; set; }

        /// <summary>
        /// 课程通知。
        /// </summary>
        public void OnCourseNotice(object sender, GenericEventArgs<CourseNoticeInfo> e)
        {
            // Like the enter reply, this handler detaches itself, so only the first notice after
            // subscribing is stored and acted on.
            RequestDataLive.GetInstance.CourseNoticeHandler -= OnCourseNotice;
            CourseNotice = e.Data;
            if(IsInRoom)
            {
                return;
            }
            // Only the 禁言 category triggers anything: a MVVM Light navigation message named
            // "ForbiddenNotice". Other categories are only kept in CourseNotice.
            switch(e.Data.Category)
            {
                case CourseNoticeType.禁言:
                    {
                        Messenger.Default.Send(new MainNoticeNavigateMessage("ForbiddenNotice", null));
                    }
                    break;
            }
        }

        #endregion
        /// <summary>
        /// 操作选中了的课程的界面模型。
        /// </summary>
        public CourseViewModel SelectedCourseViewModel { get; set; }
       
	}
}
