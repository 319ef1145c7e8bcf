/*
 * Hosts the room detail view and wires its parts together: the constructor sets the room view
 * model as DataContext and routes play-control and chart-synchronization events into handlers
 * here. SetupRoom expects CurrentRoomInfo to already hold an active room. It fills the room data,
 * resets the chart to K-line, and replays the room status, time and any pending course from the
 * RoomManager. The chart, play control and sidebar are all driven from this control. Handlers for
 * play-control and synchronizer events queue their UI work through the Dispatcher.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.ViewModels;
using Privovex.DataHub.Broadcast;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Services;
using Privovex.Video;

namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// 直播间详情：房间信息、播放控制、图表（或收到的截图）、聊天和观众
    /// </summary>
    public partial class BroadcastRoomControl
    {
        /// <summary>
        /// One view model per control instance; the XAML bindings read the current room and speaker
        /// data from it.
        /// </summary>
        private readonly BroadcastRoomViewModel roomViewModel = new BroadcastRoomViewModel();

        public BroadcastRoomControl()
        {
            InitializeComponent();
            DataContext = roomViewModel;
            Chart.IsInBroadcastRoom = true;
            PlayControl.ManageBroadcastStateHandler += OnManageBroadcastState;
            PlayControl.SwitchBroadcastTypeHandler += OnSwitchBroadcastType;
            Chart.CurrentSynchronizationManager.ChangeDrawingTypeHandler += OnChangeDrawingType;
            Chart.CurrentSynchronizationManager.ShowCaptureImageHandler += OnShowCaptureImage;
        }

        /// <summary>
        /// 当前放置本界面的模块
        /// </summary>
        public MainViewType CurrentParentModule { get; private set; }

        /// <summary>
        /// Reads the play control's DataContext on every access; the cast throws if that
        /// DataContext holds another type.
        /// </summary>
        public BroadcastPlayViewModel PlayViewModel
        {
            get { return (BroadcastPlayViewModel)PlayControl.DataContext; }
        }

        /// <summary>
        /// 放入另一个模块之前，先从原来的位置取下（保留原位置的绑定）
        /// </summary>
        public void SetCurrentParentModule(MainViewType module)
        {
            CurrentParentModule = module;
            // A WPF element can have only one parent, so the control is detached from its
            // ContentControl host before another module places it. SetCurrentValue clears Content
            // without replacing a binding on it.
            var host = Parent as ContentControl;
            if (host != null)
            {
                host.SetCurrentValue(ContentControl.ContentProperty, null);
            }
        }

        /// <summary>
        /// 进入直播间后：房间、主讲人的认证和资料、直播状态和时间；带着课程进入时开始该课程
        /// </summary>
        public void SetupRoom(RoomManager manager)
        {
            var room = CurrentRoomInfo.GetInstance.ActiveRoom;
            roomViewModel.CurrentRoom = room;
            roomViewModel.CheckAudit(room.SpeakerId);
            roomViewModel.UpdateUserInfo(room.SpeakerId);
            // Keeps the chart's current code when one is set and otherwise falls back to the
            // default code; the drawing type always returns to K-line.
            Chart.SwitchChart(Chart.CurrentCode ?? StockInfoService.GetDefaultCode(), DrawingType.KLineChart);
            PlayControl.InitRoomStatus(manager.RoomInfo);
            // 直播中进入时，直播时间常先于开始收听到达
            if (manager.BroadcastRoomTime != null)
            {
                PlayControl.OnUpdatePlayTime(this, new GenericEventArgs<BroadcastRoomTimeInfo>(manager.BroadcastRoomTime));
            }
            if (manager.SelectedCourseViewModel != null)
            {
                PlayControl.RequestStartCourse(manager.SelectedCourseViewModel);
                // Cleared after the request so a later SetupRoom with the same manager does not
                // start the course again.
                manager.SelectedCourseViewModel = null;
            }
        }

        public void LeaveRoom()
        {
            PlayControl.LeaveRoom();
            // Empties the audience list and count so the next room does not show viewers from this
            // one.
            Sidebar.ViewModel.Items.Clear();
            Sidebar.ViewModel.AudienceCount = 0;
        }

        /// <summary>
        /// 观众名单每次都交给侧栏（它处理一次后会自行解除）
        /// </summary>
        public void OnUpdateUserList(object sender, GenericEventArgs<OnlineUsers> e)
        {
            Sidebar.ViewModel.UpdateUserList(sender, e);
        }

        private void OnManageBroadcastState(object sender, GenericEventArgs<BroadcastState> e)
        {
            // The chart's drawing type is read when the queued action runs on the UI thread, not
            // when the event is raised.
            Dispatcher.BeginInvoke(new Action(() => Chart.ManageBroadcastState(e.Data, Chart.CurrentDrawingType)));
        }

        /// <summary>
        /// K线：回到图表；截图：选择屏幕区域，把它的截图发到直播间
        /// </summary>
        private void OnSwitchBroadcastType(object sender, GenericEventArgs<BroadcastMode> e)
        {
            PlayControl.SetBroadcastMode(e.Data);
            if (e.Data == BroadcastMode.KLINE)
            {
                Chart.SwitchChart(Chart.CurrentCode, DrawingType.KLineChart);
                return;
            }
            // Any mode other than KLINE opens a screenshot capture window. Its captured image goes
            // to BroadcastInfo's handler, and cancel closes the window through the window's own
            // Dispatcher.
            var capture = new CaptureWindow();
            capture.SetCaptureMode(CaptureMode.ScreenShot);
            capture.ShowCaptureImage += BroadcastInfo.GetInstance.OnCaptureImage;
            capture.AssignCancelEvent((s, args) => capture.Dispatcher.BeginInvoke(new Action(capture.Close)));
            capture.Show();
        }

        private void OnChangeDrawingType(object sender, GenericEventArgs<DrawingType> e)
        {
            // The received-screenshot image is visible only while the drawing type is
            // DtCaptureImage and collapsed for every other type.
            Dispatcher.BeginInvoke(new Action(() =>
                CaptureImage.Visibility = e.Data == DrawingType.DtCaptureImage ? Visibility.Visible : Visibility.Collapsed));
        }

        private void OnShowCaptureImage(object sender, GenericEventArgs<byte[]> e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Builds a new bitmap from the received bytes on the UI thread and replaces
                // whatever screenshot was shown before.
                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new MemoryStream(e.Data);
                image.EndInit();
                CaptureImage.Source = image;
            }));
        }
    }
}
