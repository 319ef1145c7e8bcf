/*
 * Drives the audio side of a live broadcast room inside a WPF control. It reads the live server's
 * "host:port" entry when constructed. It reacts to server pushes (OnPlayControl, InitRoomStatus,
 * OnUpdatePlayTime) by opening a speaking or listening link through AudioManager and tracking the
 * result in its own BroadcastState. The private CurrentBroadcastState setter copies each new state
 * to the view model and the BroadcastInfo singleton, and moves a chosen course into the ongoing
 * slot once broadcasting begins. Stop, leave and course requests go back to the server through
 * RequestDataLive, and state changes are reported to the host through ManageBroadcastStateHandler.
 * A one-second DispatcherTimer advances Playtime between server time updates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Privovex.Audio;
using Privovex.Audio.AudioRecorder;
using Privovex.BroadcastRoom.Common;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.GlobalDefines;
using Privovex.BroadcastRoom.ViewModels;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.General;
using Privovex.DataHub.User;
using Privovex.AsyncTcp;
using Privovex.Models.EventArg;
using Privovex.BroadcastRoom.Views.Course;
using Privovex.Utilities.Common;
using Privovex.BroadcastRoom.ViewModels.Course;
using Privovex.Audio.AudioUtility;
using Privovex.Video;

namespace Privovex.BroadcastRoom.Views
{
    /// <summary>
    /// BroadcastPlayControl.xaml 的交互逻辑
    /// </summary>
    public partial class BroadcastPlayControl : UserControl, IDisposable
    {
        /// <summary>
        /// Created in the constructor and set as DataContext; every state, time, course and praise
        /// value this control shows is written to it.
        /// </summary>
        private readonly BroadcastPlayViewModel broadcastControlViewModel;
        /// <summary>
        /// Parsed from the LIVE server entry, for example "host:5000" gives ip "host" and port
        /// 5000; if parsing throws, the catch only logs, so ip stays null and port stays 0.
        /// </summary>
        private readonly string ip;
        private readonly PlaybackViewModel playbackViewModel;
        private readonly int port;
        private readonly RecordMainViewViewModel recordMainViewViewModel;
        /// <summary>
        /// Backing field; assign through CurrentBroadcastState so the view model and BroadcastInfo
        /// copies stay in step.
        /// </summary>
        private BroadcastState broadcastState;
        /// <summary>
        /// Holds the open course dialog so OnCloseCourseMainWindow can close it; null means no
        /// dialog is open.
        /// </summary>
        private CourseMainWindow courseWindow;
        /// <summary>
        /// Null until StartPlayTimer first runs; StopHear checks for null before stopping it.
        /// </summary>
        private DispatcherTimer playTimer;

        public BroadcastPlayControl()
        {
            InitializeComponent();
            try
            {
                // An entry with no ':' makes zhiBoServerItem[1] throw, and a non-numeric port
                // makes int.Parse throw; both land in the catch below.
                var zhiBoServer = GlobalData.ServerList[ServerType.LIVE];
                string[] zhiBoServerItem = zhiBoServer.Split(':');
                ip = zhiBoServerItem[0];
                port = int.Parse(zhiBoServerItem[1]);
            }
            catch (Exception)
            {
                Log4NetLogger.GetInstance.Logger.Error("音频的服务器地址有错误。");
            }

            broadcastControlViewModel = new BroadcastPlayViewModel();
            DataContext = broadcastControlViewModel;

            // Lets the view model ask this control to set up the recorder view through
            // InitRecorderView.
            this.broadcastControlViewModel.InitRecorderViewHandler += this.InitRecorderView; 
            // The playback panel's view model comes from XAML; if it is not a PlaybackViewModel,
            // play-state changes from replay never reach this control.
            playbackViewModel = this.PlaybackPanel.DataContext as PlaybackViewModel;
            if (playbackViewModel != null)
            {
                playbackViewModel.ChangePlayStateHandler += this.OnChangePlayState;
            }
            this.recordMainViewViewModel = this.RecorderArea.DataContext as RecordMainViewViewModel;
        }

        private BroadcastState CurrentBroadcastState
        {
            get { return broadcastState; }
            set
            {
                // Assigning the current value again does nothing, so repeated server commands do
                // not re-copy the course or re-notify the mirrors.
                if (broadcastState != value)
                {
                    broadcastState = value;
                    this.broadcastControlViewModel.CurrentBroadcastState = value;
                    BroadcastInfo.GetInstance.CurrentBroadcastState = value;
                    // IsInBroadcast is read after the new state is stored in BroadcastInfo. The
                    // selected course is handed over to the ongoing slot once and then cleared, so
                    // it is never started twice.
                    if (BroadcastInfo.GetInstance.IsInBroadcast)
                    {
                        if (this.SelectedCourseViewModel != null)
                        {
                            this.broadcastControlViewModel.OngoingCourseViewModel = this.SelectedCourseViewModel;
                            this.SelectedCourseViewModel = null;
                        }
                    }
                    else if (this.CurrentBroadcastState != BroadcastState.LISTEN)
                    {
                        // Outside a broadcast the ongoing course is cleared, except in LISTEN,
                        // which keeps the listener's course showing.
                        this.broadcastControlViewModel.OngoingCourseViewModel = null;
                    }
                }
            }
        }

        /// <summary>
        /// Captured once by InitRecorderView; StopButton_Click reads its recording state to refuse
        /// stopping while a recording runs.
        /// </summary>
        public RecorderViewModel CurrentRecorderViewModel { get; private set; }

        public void Dispose()
        {
            // Detaches from the playback view model before disposing the recorder view model so no
            // play-state event reaches a disposed control.
            this.playbackViewModel.ChangePlayStateHandler -= this.OnChangePlayState;
            this.recordMainViewViewModel.Dispose();
        }

        /// <summary>
        /// Tears down by state. A listener only closes its link. A speaker closes audio and then
        /// tells the server it left. In PAUSE the audio is already closed, so only the server is
        /// told. A replay is stopped locally.
        /// </summary>
        public void LeaveRoom()
        {
            //离开房间时，关闭语音
            if (CurrentBroadcastState == BroadcastState.LISTEN)
            {
                StopHear();
            }
            else if (CurrentBroadcastState == BroadcastState.SPEAKER)
            {
                StopAudio();
                
                RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.UserOutBrocast, null);
            }
            else if (CurrentBroadcastState == BroadcastState.PAUSE)
            {
                RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.UserOutBrocast, null);
            }
            else if (CurrentBroadcastState == BroadcastState.PLAY)
            {
                this.playbackViewModel.StopReplay();
            }

            // StopHear and StopAudio may already have set NONE; the setter ignores the repeat, but
            // the host event below is always raised.
            CurrentBroadcastState = BroadcastState.NONE;
            OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.NONE));
            // Resets the shown time so the next broadcast starts from 00:00:00.
            this.broadcastControlViewModel.Playtime = new TimeSpan(0);
        }

        public void SetBroadcastMode(BroadcastMode mode)
        {
            this.broadcastControlViewModel.CurrentBroadcastMode = mode;
        }

        private void OnChangePlayState(object sender, GenericEventArgs<BroadcastState> e)
        {
            // PlaybackViewModel is the only shown source of PREPARE_PLAY, which OnPlayControl's
            // Play case waits for.
            CurrentBroadcastState = e.Data;
        }

        public void InitRecorderView(object sender, EventArgs eventArgs)
        {
            // Nothing is wired when no sound device can be initialised.
            if(this.recordMainViewViewModel.InitSoundDevice())
            {
                broadcastControlViewModel.RecorderViewModel = this.recordMainViewViewModel.RecorderViewModel;

                // Only the first recorder view model is kept; later calls do not replace it.
                if (this.CurrentRecorderViewModel == null && this.recordMainViewViewModel.CurrentView != null)
                {
                    this.CurrentRecorderViewModel = this.recordMainViewViewModel.CurrentView.DataContext as RecorderViewModel;
                }
            }
        }

        public void RefreshRecordedFileList(MainViewType viewType)
        {
            // Only the PLAYBACK view reloads its file list; other view types are ignored.
            if (viewType == MainViewType.PLAYBACK)
            {
                this.playbackViewModel.Activated(null);
            }
        }
        #region 直播间主动通知:自动或手动切换直播类型

        public event EventHandler<GenericEventArgs<BroadcastMode>> SwitchBroadcastTypeHandler;

        protected virtual void OnSwitchBroadcastType(GenericEventArgs<BroadcastMode> e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null call.
            EventHandler<GenericEventArgs<BroadcastMode>> handler = this.SwitchBroadcastTypeHandler;
            if (handler != null) handler(this, e);
        }

        #endregion

        #region 通知直播间状态改变

        public event EventHandler<GenericEventArgs<BroadcastState>> ManageBroadcastStateHandler;

        private void OnManageBroadcastStateHandler(GenericEventArgs<BroadcastState> e)
        {
            EventHandler<GenericEventArgs<BroadcastState>> handler = ManageBroadcastStateHandler;
            if (handler != null) handler(this, e);
        }

        #endregion


        #region 播放计时器

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Adds exactly one second per tick, for example 00:01:05 becomes 00:01:06. Drift is
            // corrected by OnUpdatePlayTime while listening.
            broadcastControlViewModel.Playtime = broadcastControlViewModel.Playtime.Add(new TimeSpan(0, 0, 1));
        }

        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            // Play only opens course management from NONE or PAUSE; clicks in any other state are
            // ignored.
            if(CurrentBroadcastState==BroadcastState.NONE|| CurrentBroadcastState == BroadcastState.PAUSE)
            {
                ManageCourse();
            }
        }

        /// <summary>
        /// Creates the 1-second timer on first use, on this control's dispatcher even when a push
        /// on the receive thread creates it. With isStart false it is only created, not started.
        /// </summary>
        private void StartPlayTimer(bool isStart = true)
        {
            if (playTimer == null)
            {
                playTimer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher);
                playTimer.Tick += DispatcherTimer_Tick;
                playTimer.Interval = new TimeSpan(0, 0, 1);
            }
            if (isStart)
            {
                playTimer.Start();
            }
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order: nothing to stop, then an active recording blocks the stop,
            // then the user must confirm.
            if (CurrentBroadcastState == BroadcastState.NONE)
            {
                MessageBox.Show("直播并没有开始，不需要停止。");
                return;
            }
            if (CurrentRecorderViewModel != null && CurrentRecorderViewModel.CurrentRecordingState == RecordingState.Recording)
            {
                ConfirmDialog.Ok("当前正在录播，您需要先停止录制。");
                return;
            }
            if (!ConfirmDialog.OkCancel("确定要停止直播吗?"))
            {
                return;
            }

            // Only sends the request. This method does not close audio or change the state itself.
            RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.UserOutBrocast, null);
        }
        #endregion

        #region 直播指令处理，包括启动音频，关闭音频，更新时间等
        public void OnPlayControl(object sender, GenericEventArgs<LiveSessionManagement> e)
        {
            var liveMessage = e.Data;
            // A nonzero Code means the server refused; the playback panel is told the start failed
            // so it can leave its waiting state.
            if(liveMessage.Code!=0)
            {
                playbackViewModel.FailToStart();
                Log4NetLogger.GetInstance.Logger.Error(liveMessage.Msg);

                MessageBox.Show(liveMessage.Msg);
                return;
            }

            if (CurrentRoomInfo.GetInstance.ActiveRoom == null)
            {
                playbackViewModel.FailToStart();
                Log4NetLogger.GetInstance.Logger.Error("没有记录当前房间的信息。");
                return;
            }

            ResponseOperateLive operateLive = HandleJson.DeserializeJson<ResponseOperateLive>(liveMessage.Json);

            // Decides whether this user acts as speaker or listener for the command.
            bool isCurrentSpeaker = CurrentUser.GetInstance.UserId == operateLive.operatorId;//如果是当前用户发出的状态。

            try
            {
                switch ((OperateBroadcastType)operateLive.active)
                {
                    case OperateBroadcastType.Speaker:
                        //启动直播
                        if (isCurrentSpeaker)
                        {
                            // If the speaker's own audio cannot open, the user is withdrawn from
                            // the broadcast on the server rather than left as a silent speaker.
                            if (StartAudio())
                            {
                                OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.SPEAKER));
                            }
                            else
                            {
                                RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.UserOutBrocast, null);
                            }
                        }
                        else
                        {
                            if (StartHear())
                            {
                                OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.LISTEN));
                            }
                        }
                        break;
                    case OperateBroadcastType.Play:
                        // A Play command only acts when a replay start is waiting (PREPARE_PLAY);
                        // otherwise it is dropped.
                        if(this.CurrentBroadcastState == BroadcastState.PREPARE_PLAY)
                        {
                            OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.PLAY));
                            // BeginInvoke moves the replay start and popup close onto the
                            // control's dispatcher, because these touch UI-bound objects.
                            this.Dispatcher.BeginInvoke((Action)(()=>
                            {
                                this.playbackViewModel.StartToPlay();
                                PlaybackPopPanel.IsOpen = false;
                            }));
                        }
                        break;
                    case OperateBroadcastType.Pause:
                        //暂停
                        OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.PAUSE));
                        if (isCurrentSpeaker)
                        {
                            // isPause true leaves the state at PAUSE rather than NONE. A later
                            // StopAudio or LeaveRoom then knows the link is already closed.
                            StopAudio(true);
                        }
                        else
                        {
                            StopHear();
                        }
                        break;
                    case OperateBroadcastType.Stop:
                        //结束直播
                        OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.NONE));
                        if (isCurrentSpeaker)
                        {
                            StopAudio();
                        }
                        else
                        {
                            StopHear();
                        }
                        // Clears the shown time after the broadcast ends; the timer was already
                        // stopped by StopAudio or StopHear.
                        broadcastControlViewModel.Playtime = new TimeSpan(0);
                        break;
                    // Auto switching needs no audio change here.
                    case OperateBroadcastType.AutoSwitch:
                        //自动切换直播状态
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while switching is only logged; the state stays whatever was reached
                // before the exception.
                Log4NetLogger.GetInstance.Logger.Error("直播间在直播时发生错误：" + ex.Message);
            }
        }

        public void InitRoomStatus(RoomMessage roomMessage)
        {
            int localUserId = CurrentUser.GetInstance.UserId;
            int roomOwnerId = CurrentRoomInfo.GetInstance.ActiveRoom.CreateUserId;
            // Room ownership is decided by comparing the local user id with the room creator's id.
            broadcastControlViewModel.IsRoomOwner = localUserId == roomOwnerId;

            if(roomMessage != null)
            {
                bool isCurrentSpeaker = localUserId == roomMessage.curr_lecturer; //如果进房间时候，我已然是在直播状态。

                if(isCurrentSpeaker)
                {
                    // If the local user is still listed as lecturer on entering, the stale
                    // speaking session is closed on the server, and the room is then treated as
                    // idle below.
                    RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.UserOutBrocast, null);
                }

                // No lecturer (curr_lecturer 0) or the local user as lecturer maps to Default. For
                // example, status Speaker with curr_lecturer 0 ends as NONE.
                RoomStatus roomstatus = (roomMessage.curr_lecturer == 0 || isCurrentSpeaker) ? RoomStatus.Default : (RoomStatus)roomMessage.status;

                //如果直播状态是可视，并且当前的操作者不是我，我就开始听。
                switch (roomstatus)
                {
                    case RoomStatus.Speaker:
                    case RoomStatus.ReplayTeach:
                        {
                            // Live teaching and replay teaching both need a listening link; only
                            // the state reported to the host differs (LISTEN or PLAY). StartHear
                            // itself stores LISTEN in both cases.
                            BroadcastState state = roomstatus == RoomStatus.Speaker ? 
                                BroadcastState.LISTEN : BroadcastState.PLAY;

                            if (StartHear())
                            {
                                OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(state));
                            }
                        }
                        break;
                    case RoomStatus.ReplayRest:
                        // During a replay break any listening link is closed and the host is shown
                        // PAUSE.
                        StopHear();
                        OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.PAUSE));
                        break;
                    default:
                        CurrentBroadcastState = BroadcastState.NONE;
                        OnManageBroadcastStateHandler(new GenericEventArgs<BroadcastState>(BroadcastState.NONE));
                        break;

                };

                // The praise count is only refreshed when a room message is given; with null only
                // the owner flag is set.
                broadcastControlViewModel.PraiseCount = roomMessage.praises;
            }
        }

        public void OnUpdatePlayTime(object sender, GenericEventArgs<BroadcastRoomTimeInfo> e)
        {
            // Server time is applied only while listening; a speaker's time comes from its own
            // timer.
            if (CurrentBroadcastState != BroadcastState.LISTEN)
                return;

            if (CurrentRoomInfo.GetInstance.ActiveRoom == null)
            {
                Log4NetLogger.GetInstance.Logger.Error("没有记录当前房间的信息。");
                return;
            }
            //Update the current room's time
            if (CurrentRoomInfo.GetInstance.ActiveRoom.RoomId != e.Data.RoomId)
            {
                return;
            }

            var newTime = new TimeSpan();
            if (TimeSpan.TryParse(e.Data.Time, out newTime))
            {
                // Fractional seconds are dropped: "00:12:30.7" gives TotalSeconds 750.7, cast to
                // 750, shown as 00:12:30. An unparsable string leaves the time and timer
                // untouched.
                broadcastControlViewModel.Playtime= new TimeSpan(0, 0, (int)newTime.TotalSeconds);
                // Ensures the local one-second timer keeps counting from the server's value.
                StartPlayTimer();
            }
        }

        #region 启动/停止直播

        private bool StartAudio()
        {
            bool isSuccessful = true;
            // Already speaking counts as success, so no second link is opened.
            if (CurrentBroadcastState == BroadcastState.SPEAKER)
            {
                return isSuccessful;
            }

            try
            {
                int userId = CurrentUser.GetInstance.UserId;
                int roomId = CurrentRoomInfo.GetInstance.ActiveRoom.RoomId;
                // HaveInit makes initMediaServer run once across both StartAudio and StartHear.
                if (!AudioManager.HaveInit)
                {
                    AudioManager.initMediaServer();
                    AudioManager.HaveInit = true;
                }

                // The speaker's link is opened with its own user id, and the timer starts only
                // after speaking has begun.
                if (AudioManager.openMediaLink(ip, port, userId, roomId))
                {
                    AudioManager.startSpeaking();

                    CurrentBroadcastState = BroadcastState.SPEAKER;
                    StartPlayTimer();
                }
                else
                {
                    MessageBox.Show("请检查是否已经插上了耳麦，并且设置正确。如果问题还存在，请退出程序重新启动再尝试。");
                    isSuccessful = false;
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("开启音频出现错误：" + ex.Message);
                isSuccessful = false;
            }
            return isSuccessful;
        }

        private bool StartHear()
        {
            bool isSuccessful = true;
            // Already listening counts as success, so no second link is opened.
            if (CurrentBroadcastState == BroadcastState.LISTEN)
            {
                return isSuccessful;
            }

            try
            {
                int roomId = CurrentRoomInfo.GetInstance.ActiveRoom.RoomId;
                if (!AudioManager.HaveInit)
                {
                    AudioManager.initMediaServer();
                    AudioManager.HaveInit = true;
                }

                // Listeners open the link with UserKind.NONE as the user id rather than their own
                // id. The timer is not started here; OnUpdatePlayTime starts it.
                if (AudioManager.openMediaLink(ip, port, (int)UserKind.NONE, roomId))
                {
                    AudioManager.startListen();

                    CurrentBroadcastState = BroadcastState.LISTEN;
                }
                else
                {
                    MessageBox.Show("请检查是否已经插上了耳麦，并且设置正确。如果问题还存在，请退出程序重新启动再尝试。");
                    isSuccessful = false;
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("开启音频出现错误：" + ex.Message);
                isSuccessful = false;
            }
            return isSuccessful;
        }

        private void StopHear()
        {
            // Only a listener has a listening link to close; any other state returns at once.
            if (CurrentBroadcastState != BroadcastState.LISTEN)
            {
                return;
            }

            try
            {
                if (playTimer != null)
                {
                    playTimer.Stop();
                }

                // Listening is stopped before the link is closed. If either call throws, the state
                // stays LISTEN and the error is only logged.
                AudioManager.stopListen();
                AudioManager.closeMediaLink();
                CurrentBroadcastState = BroadcastState.NONE;
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("关闭音频出现错误：" + ex.Message);
            }
        }

        private void StopAudio(bool isPause = false)
        {
            // In PAUSE the link was already closed by an earlier StopAudio(true), so only the
            // state is cleared.
            if (CurrentBroadcastState == BroadcastState.PAUSE)
            {
                CurrentBroadcastState = BroadcastState.NONE;
                return;
            }
            if (CurrentBroadcastState != BroadcastState.SPEAKER)
            {
                return;
            }

            try
            {
                playTimer.Stop();

                AudioManager.stopSpeaking();

                AudioManager.closeMediaLink();
                // Pause keeps PAUSE so the course and server session can resume; a full stop goes
                // to NONE.
                CurrentBroadcastState = isPause ? BroadcastState.PAUSE : BroadcastState.NONE;
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("关闭音频出现错误：" + ex.Message);
            }
        }

        #endregion

        #endregion

        #region 房间操作（图解/分时/磋商）
        #region 页面加载

        private void BroadcastControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region 切换直播类型

        private void KLineButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Only raises the switch event; the host decides how to change to the K-line mode.
            OnSwitchBroadcastType(new GenericEventArgs<BroadcastMode>(BroadcastMode.KLINE));
        }

        private void CaptureScreenButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Only raises the switch event; the host decides how to change to the screenshot mode.
            OnSwitchBroadcastType(new GenericEventArgs<BroadcastMode>(BroadcastMode.BMP));
        }

        #endregion

        #region 录制屏幕区域

        /// <summary>
        /// 选择屏幕区域录成视频；结束后关闭窗口，录成时告诉用户视频保存的位置
        /// </summary>
        private void RecordScreenButton_OnClick(object sender, RoutedEventArgs e)
        {
            var capture = new CaptureWindow();
            capture.SetCaptureMode(CaptureMode.ScreenRecord);
            // The handler runs through the capture window's dispatcher, so closing the window and
            // showing the message happen on that window's thread.
            capture.AssignCancel += (s, args) => capture.Dispatcher.BeginInvoke(new Action(() =>
            {
                capture.Close();
                if (args.Data.IsSuccess)
                {
                    MessageBox.Show("录制的视频已保存到：" + args.Data.OutputVideoFilePath);
                }
            }));
            // AssignCancel 由信息窗口的结束或取消引发，要先由 AssignCancelEvent 接上；录制时 Esc 不关闭窗口
            capture.AssignCancelEvent(null);
            capture.Show();
        }

        #endregion

        #region 房间操作

        private void PraiseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Sends a praise for the room currently open; the updated count arrives later through
            // InitRoomStatus.
            RequestDataLive.GetInstance.PraiseOrShareRoom(RoomShareType.ROOM_PRAISE,CurrentRoomInfo.GetInstance.ActiveRoom.RoomId);
        }

        private void PlaybackButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Toggles the popup, so a second click closes it.
            PlaybackPopPanel.IsOpen = !PlaybackPopPanel.IsOpen;
        }

        private void PlaybackPanel_OnClose(object sender, EventArgs args)
        {
            PlaybackPopPanel.IsOpen = false;
        }

        private void RecommendDealingButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The room id comes from the user's own room (MyRoom), not from the active room, and
            // the modal dialog blocks until closed.
            var recommendDealingWindow = new RecommendDealingWindow(null) { Owner = Application.Current.MainWindow, RoomId = CurrentRoomInfo.GetInstance.MyRoom.Id };
            recommendDealingWindow.ShowDialog();
        }
        #endregion

        #region 直播课程管理

        /// <summary>
        /// A course chosen but not yet started; the CurrentBroadcastState setter moves it to the
        /// ongoing slot once broadcasting begins.
        /// </summary>
        private CourseViewModel SelectedCourseViewModel { get; set; }

        public void UpdateCourseInfo(CourseViewModel courseViewModel)
        {
            this.broadcastControlViewModel.OngoingCourseViewModel = courseViewModel;
        }

        private void CourseManageButton_OnClick(object sender, RoutedEventArgs e)
        {
            
            ManageCourse();
        }

        private void ManageCourse()
        {
            // The dialog is given the ongoing course if there is one, otherwise the
            // chosen-but-unstarted course marked not ongoing, or null if neither exists.
            bool isOnGoing = true;
            var currentCourseViewModel = this.broadcastControlViewModel.OngoingCourseViewModel;
            if (currentCourseViewModel == null)
            {
                currentCourseViewModel = this.SelectedCourseViewModel;
                isOnGoing = false;
            }
            if (currentCourseViewModel != null)
            {
                currentCourseViewModel.IsNotOnGoing = !isOnGoing;
            }

            var viewModel = new CourseMainViewModel(currentCourseViewModel);

            // Owned by the main window and shown modally, so this method returns only after the
            // dialog closes.
            this.courseWindow = new CourseMainWindow { Owner = Application.Current.MainWindow, DataContext = viewModel };
            viewModel.RequestClosedWindow += OnCloseCourseMainWindow;
            viewModel.Activated(null);
            courseWindow.ShowDialog();
        }

        private void OnCloseCourseMainWindow(object sender, GenericEventArgs<CourseViewModel> e)
        {
            // The null check makes a repeated close request harmless; only the first one closes
            // the dialog and requests the course.
            if (this.courseWindow != null)
            {
                this.courseWindow.Close();
                this.courseWindow = null;
                RequestStartCourse(e.Data);
            }
        }

        public void RequestStartCourse(CourseViewModel data)
        {
            // A null course, for example when the dialog is cancelled, requests nothing.
            if (data != null)
            {
                this.SelectedCourseViewModel = data;
                // Asks the server to prepare the broadcast for this course id; the course becomes
                // ongoing only when the state later enters a broadcast.
                RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.DataInit, data.CurrentCourseInfo.Id);
				// Creates the timer without starting it, so its ticks are tied to this control's
				// dispatcher before any server push arrives.
				this.StartPlayTimer(false);
            }
        }

        #endregion

        #endregion
    }
}
