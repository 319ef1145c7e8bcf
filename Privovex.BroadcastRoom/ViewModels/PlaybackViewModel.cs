/*
 * Replays locally recorded sessions. The playback directory is scanned for subdirectories holding
 * a matching index, data and audio file, and each audio file's length is read. OnPlay does not
 * start audio itself: it picks a file, switches to 正在启动回放 and asks the server for a room replay.
 * The public StartToPlay or FailToStart then complete or abandon that start. StartToPlay opens the
 * media link, loads the MP3, starts the PlaybackHelper and a one-second countdown. StopReplay is
 * reached from the stop button, the countdown or a start error; it tells the server to stop and
 * tears this down.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Privovex.Audio;
using Privovex.AsyncTcp;
using Privovex.BroadcastRoom.Common;
using Privovex.DataHub.Broadcast;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Interfaces;
using Privovex.Services;
using Privovex.Utilities.Common;
using NAudio.Wave;
using EventArgs = System.EventArgs;
using System;
using Privovex.DataHub.General;

namespace Privovex.BroadcastRoom.ViewModels
{
    public class PlaybackViewModel : ViewModelBase, IView
    {
        private BroadcastState currentPlayState;
        /// <summary>
        /// 当前回放窗体的状态。
        /// </summary>
        public BroadcastState CurrentPlayState
        {
            get { return currentPlayState; }
            set
            {
                // Setting the same state raises nothing. Otherwise the field is updated first,
                // then ChangePlayStateHandler fires, then PropertyChanged.
                if (currentPlayState != value)
                {
                    currentPlayState = value;

                    if (ChangePlayStateHandler != null)
                    {
                        ChangePlayStateHandler(this, new GenericEventArgs<BroadcastState>(value));
                    }
                    OnPropertyChanged("CurrentPlayState");
                }
            }
        }

        /// <summary>
        /// 已收录的音频数据文件列表。
        /// </summary>
        public ObservableCollectionEx<RecordedFileViewModel> RecordedFiles { get; set; }

        private RelayCommand deleteRecordedFileCommand;
        /// <summary>
        /// 删除列表中已录制的音频文件。
        /// </summary>
        public ICommand DeleteRecordedFileCommand
        {
            get
            {
                // Created on first access and then reused for the lifetime of this view model.
                return deleteRecordedFileCommand ?? (deleteRecordedFileCommand = new RelayCommand(OnDeleteRecordedFile));
            }
        }
        

        private TimeSpan remainingTimeSpan;
        /// <summary>
        /// 播放所剩余的时间。
        /// </summary>
        public TimeSpan RemainingTimeSpan
        {
            get { return remainingTimeSpan; }
            set
            {
                // No equality check, so every timer tick raises PropertyChanged.
                remainingTimeSpan = value;
                OnPropertyChanged("RemainingTimeSpan");
            }
        }
        /// <summary>
        /// 当前正在播放的音频数据文件的界面数据模型。
        /// </summary>
        public RecordedFileViewModel PlayingFileViewModel { get; set; }
        /// <summary>
        /// Created once by StartTimer and reused; StopReplay only stops it and never disposes or
        /// clears it.
        /// </summary>
        private DispatcherTimer playTimer;
        private RelayCommand playCommand;

        /// <summary>
        /// 点击播放按钮时的命令处理。
        /// </summary>
        public ICommand PlayCommand
        {
            get
            {
                return playCommand ?? (playCommand = new RelayCommand(OnPlay));
            }
        }

        private RelayCommand stopCommand;
        /// <summary>
        /// 点击停止按钮时的命令处理。
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                return stopCommand ?? (stopCommand = new RelayCommand(OnStop));
            }
        }

        /// <summary>
        /// 音频回放文件读取类。
        /// </summary>
        private PlaybackHelper playbackHelper;

        private RecordedFileViewModel selectedRecordedFileViewModel;
        /// <summary>
        /// 选中的音频回放文件的界面数据模型。
        /// </summary>
        public RecordedFileViewModel SelectedRecordedFileViewModel
        {
            get { return selectedRecordedFileViewModel; }
            set
            {
                if (selectedRecordedFileViewModel != value)
                {
                    selectedRecordedFileViewModel = value;
                    OnPropertyChanged("SelectedRecordedFileViewModel");
                }
            }
        }

        public PlaybackViewModel()
        {
            RecordedFiles = new ObservableCollectionEx<RecordedFileViewModel>(GetRecordedFileInfos());
            // Plain assignment replaces any earlier callback, so the saver service reloads only
            // the most recently constructed PlaybackViewModel.
            PlaybackFileSaverService.GetInstance.ReloadRecordedFiles = RefreshRecordedFiles;
        }

        private void RefreshRecordedFiles()
        {
            // The list is rebuilt from disk with new objects. The selection may still point at the
            // old ones; the playing file moves to its new entry, which stays marked as playing.
            RecordedFiles.Clear();
            RecordedFiles.AddRange(GetRecordedFileInfos());
            if (PlayingFileViewModel != null)
            {
                // Entries are matched by FileName, the subdirectory name. If the playing recording
                // has vanished from disk, the old object is kept and stays marked playing,
                // although it is no longer in the list.
                PlayingFileViewModel = RecordedFiles.FirstOrDefault(f => f.FileName == PlayingFileViewModel.FileName) ?? PlayingFileViewModel;
                PlayingFileViewModel.IsPlaying = true;
            }
        }

        /// <summary>
        /// 点击了播放按钮。
        /// </summary>
        private void OnPlay(object para)
        {
            // Only 正在回放 is rejected. A click while the state is 正在启动回放 gets past this check and
            // sends the replay request again.
            if(CurrentPlayState == BroadcastState.正在回放)
            {
                // 正在回放时，点击按钮时，忽略。
                return;
            }
            // 如果列表中没有选择当前录制文件时，忽略点击操作。
            if(SelectedRecordedFileViewModel == null)
            {
                // 如果未选中时，尽量用第一个文件代替。
                if(RecordedFiles.Count > 0)
                {
                    // The fallback goes through the setter, so the first row also becomes the
                    // visible selection.
                    SelectedRecordedFileViewModel = RecordedFiles[0];
                }
                else
                {
                    return;
                }
            }
            // The state changes before the server request; actual audio waits until StartToPlay is
            // called.
            CurrentPlayState = BroadcastState.正在启动回放;
            //请求服务端播放录音文件
            RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.直播间回放, null);
        }

        /// <summary>
        /// 点击了停止按钮。
        /// </summary>
        private void OnStop(object para)
        {
            StopReplay();
        }

        /// <summary>
        /// 启动音频回放时失败。
        /// </summary>
        public void FailToStart()
        {
            CurrentPlayState = BroadcastState.停止;
        }

        /// <summary>
        /// 可以正常开始播放音频录制。
        /// </summary>
        public void StartToPlay()
        {
            // Uses whatever is selected at this moment, which may differ from the selection when
            // OnPlay ran.
            PlayingFileViewModel = SelectedRecordedFileViewModel;
            string errorInfo = null;
            try
            {
                playbackHelper = new PlaybackHelper(PlayingFileViewModel);
                // PlayFinished only closes audio; the timer and the play state keep running until
                // the countdown reaches zero.
                playbackHelper.PlayingFinished += PlayFinished;
                // Throws when the media link cannot be opened; that exception ends in the generic
                // catch below.
                PrepareToPlayAudio(SelectedRecordedFileViewModel.AudioFilePath);

                // On a false result StopReplay runs and a fixed message is shown; errorInfo stays
                // null, so nothing is logged.
                if (AudioManager.startMusicPlay())
                {
                    playbackHelper.Start();

                    StartTimer();
                    PlayingFileViewModel.IsPlaying = true;
                     
                
                    // The countdown starts from the Duration read from the MP3 when the list was
                    // built.
                    RemainingTimeSpan = PlayingFileViewModel.Duration;

                    CurrentPlayState = BroadcastState.正在回放;
                }
                else
                {
                    StopReplay();    //先停止服务端
                    MessageBox.Show("播放回放的音频文件时，出现了错误。");
                }
            }
            catch(DirectoryNotFoundException ex)
            {
                StopReplay();    //先停止服务端
                // StopReplay has already cleared PlayingFileViewModel, so the rebuild drops the
                // recording whose directory disappeared.
                RefreshRecordedFiles();
                errorInfo = ex.Message;
            }
            catch (System.Exception ex)
            {
                errorInfo = ex.Message;
                StopReplay();    //先停止服务端
            }

            // Only the two catch paths set errorInfo; each is logged and shown with the same
            // prefix.
            if (!string.IsNullOrEmpty(errorInfo))
            {
                errorInfo = "回放时，发生错误：" + errorInfo;
                Log4NetLogger.GetInstance.Logger.Error(errorInfo);

                MessageBox.Show(errorInfo);
            }
        }

        public void StopReplay()
        {
            // The stop request goes to the server every time, even when nothing was replaying,
            // such as a stop click while stopped.
            RequestDataLive.GetInstance.OperateBroadcast(OperateBroadcastType.直播间停止回放, null);    //客户端停止回放
            if (playTimer != null)
            {
                playTimer.Stop();
            }
            RemainingTimeSpan = new TimeSpan(0);

            if (playbackHelper != null)
            {
                // playbackHelper is not cleared here; the next StartToPlay replaces it with a new
                // instance.
                playbackHelper.Stop();
            }
            if (PlayingFileViewModel != null)
            {
                PlayingFileViewModel.IsPlaying = false;
                PlayingFileViewModel = null;
            }

            // This must run before the state becomes 停止, because StopAudio does nothing unless the
            // state is still 正在回放 or 正在启动回放.
            StopAudio();

            CurrentPlayState = BroadcastState.停止;
        }

        /// <summary>
        /// 删除列表中已录制的音频文件。
        /// </summary>
        private void OnDeleteRecordedFile(object para)
        {
            // The command parameter must be the row's view model; any other value does nothing.
            RecordedFileViewModel recordFile = para as RecordedFileViewModel;
            if (recordFile != null)
            {
                // 播放音频录制文件时，不会删除或修改相关录制文件。
                if (recordFile.IsPlaying)
                {
                    // A file that is marked as playing is refused before any confirmation is
                    // asked.
                    ConfirmDialog.Ok("当前的录像文件正在直播，无法删除。");
                    return;
                }

                // 需要确认处理。
                if(!ConfirmDialog.OkCancel("确定要删除此录像文件吗?", MessageBoxImage.Question))
                {
                    return;
                }

                try
                {
                    // The whole recording directory, including its index and data files, is
                    // removed recursively; the list entry goes only after the delete succeeds.
                    string recordingDirectory = Path.GetDirectoryName(recordFile.AudioFilePath);
                    Directory.Delete(recordingDirectory, true);
                    RecordedFiles.Remove(recordFile);
                }
                catch (Exception ex)
                {
                    var strInfo = "删除录像文件时，发生错误：" + ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error(strInfo);

                    MessageBox.Show(strInfo);
                }
            }
        }

        private void StartTimer()
        {
            if (playTimer == null)
            {
                playTimer = new DispatcherTimer();
                playTimer.Tick += DispatcherTimer_Tick;
                // One second matches the one-second step subtracted in DispatcherTimer_Tick.
                // DispatcherTimer ticks on the dispatcher thread, so the handler can set bound
                // properties directly.
                playTimer.Interval = new TimeSpan(0,0,1);
            }

            playTimer.Start();

        }

        private bool InitMedia()
        {
            try
            {
                // The entry must be host:port. A value with no colon fails on strAry[1] and a
                // non-numeric port fails in int.Parse; both end in the catch.
                String strAddress = GlobalData.ServerList[ServerType.Media];
                var strAry = strAddress.Split(':');
                String serverAddress = strAry[0];
                int serverPort = int.Parse(strAry[1]);

                int userId = CurrentUser.GetInstance.UserId;
                int roomId = CurrentRoomInfo.GetInstance.ActiveRoom.RoomId;

                // The static HaveInit flag makes initMediaServer run once per process; the flag is
                // set only if initialisation did not throw.
                if (!AudioManager.HaveInit)
                {
                    AudioManager.initMediaServer();
                    AudioManager.HaveInit = true;
                }

                //打开音频，userId可以随时变化
                if (AudioManager.openMediaLink(serverAddress, serverPort, userId, roomId))
                {
                    return true;
                }
            }
            catch (Exception)
            {

                Log4NetLogger.GetInstance.Logger.Error("音频的服务器地址有错误。");
                MessageBox.Show("请检查是否已经插上了耳麦，并且设置正确。如果问题还存在，请退出程序重新启动再尝试。");
            }

            return false;
        }

        /// <summary>
        /// 启动音频播放。
        /// </summary>
        private void PrepareToPlayAudio(string path)
        {
            // Without a media link the replay would reach nobody, so the start fails.
            if (!InitMedia())
            {
                throw new Exception("没有打开音频连接。");
            }
            // Stops any music already playing before the new file is loaded.
            AudioManager.stopMusicPlay();
            AudioManager.setBackgroundMusicWithMp3(path);
        }
        private void DispatcherTimer_Tick(object sender, System.EventArgs e)
        {
            // Worked example with a Duration of 2.4 s: the ticks leave 1.4, then 0.4, then -0.6.
            // The third tick clamps to zero and calls StopReplay, so a Duration of exactly 2 s
            // also stops on the third tick.
            var deltaTimeSpan = new TimeSpan(0, 0, 1);
            var timeSpan = RemainingTimeSpan.Subtract(deltaTimeSpan);
            if (timeSpan.TotalSeconds >= 0)
            {
                RemainingTimeSpan = timeSpan;
            }
            else
            {
                RemainingTimeSpan = new TimeSpan(0);

                StopReplay();
            }
        }

        private void StopAudio()
        {
            // This only acts while replaying or starting a replay, whose media link may already be
            // open. Callers that reset the state first make it a no-op.
            if (CurrentPlayState != BroadcastState.正在回放 && CurrentPlayState != BroadcastState.正在启动回放) { return;}

            try
            {
                // Music stops before the link closes. Exceptions are only logged, so StopReplay
                // still goes on to set 停止.
                AudioManager.stopMusicPlay();

                AudioManager.closeMediaLink();

            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("关闭音频出现错误：" + ex.Message);
            }
		}
        private void PlayFinished(object sender, EventArgs eventArgs)
        {
            // The state is still 正在回放 here, so StopAudio does act; the rest of the teardown waits
            // for the countdown.
            StopAudio();
        }

        private IEnumerable<RecordedFileViewModel> GetRecordedFileInfos()
        {
            var recordedFiles = new List<RecordedFileViewModel>();
            var subdirectories = GetSubdirectoriesContainingFiles(PlaybackFileSaverService.GetInstance.PlaybackDirectory);  
            foreach (var subdirectory in subdirectories)
            {
                // Name and FileName both end up as the subdirectory name.
                var recordedFile = new RecordedFileViewModel { Name = subdirectory };
                // Recordings missing any of the three files are skipped without a log entry.
                if (CheckFilesIntegrity(subdirectory, recordedFile))
                {
                    try
                    {
                        // NAudio's Mp3FileReader supplies the length. The using block releases the
                        // file so it can later be deleted.
                        using (var file = new Mp3FileReader(recordedFile.AudioFilePath))
                        {
                            recordedFile.Duration = file.TotalTime;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An unreadable audio file leaves only its own entry out of the list.
                        Log4NetLogger.GetInstance.Logger.Error("读取回放的音频文件(" + recordedFile.AudioFilePath + ")时，发生错误：" + ex.Message);
                        continue;
                    }

                    recordedFiles.Add(recordedFile);
                }
            }

            return recordedFiles;
        }

        /// <summary>
        /// 查找目录下面所有含有文件的子目录。
        /// </summary>
        private IEnumerable<string> GetSubdirectoriesContainingFiles(string path)
        {
            // 目录不存在时，忽略。
            if (!Directory.Exists(path)) { return new List<string>();}
            // AllDirectories also finds nested folders, but only the last path segment is kept.
            // PlaybackDirectory/A/B yields "B", which CheckFilesIntegrity then looks for directly
            // under PlaybackDirectory. Only folders that hold files directly count.
            return Directory.GetDirectories(path, "*", SearchOption.AllDirectories).Where(subdirectory => Directory.GetFiles(subdirectory).Length > 0).Select(subdirectory => Path.GetFileName(subdirectory));
        }
        
        private bool CheckFilesIntegrity(string fileName, RecordedFileViewModel recordedFile)
        {
            // For fileName "rec1" this gives PlaybackDirectory/rec1/rec1, to which .ind, .dat and
            // AudioFormat are appended. AudioFormat is appended as is, so any dot must be part of
            // it.
            string filePath = Path.Combine(Path.Combine(PlaybackFileSaverService.GetInstance.PlaybackDirectory, fileName),fileName);
            string checkedPath = filePath + ".ind";
            // Set before any check, so the entry carries its name even when the check fails.
            recordedFile.FileName = fileName;
            if (File.Exists(checkedPath))
            {
                recordedFile.IndexFilePath = checkedPath;
            }
            else
            {
                // Checks run in the order index, data, audio and stop at the first missing file;
                // paths found earlier stay set, but the caller discards the object.
                return false;
            }

            checkedPath = filePath + ".dat";
            if (File.Exists(checkedPath))
            {
                recordedFile.DataFilePath = checkedPath;
            }
            else
            {
                return false;
            }

            checkedPath = filePath + PlaybackFileSaverService.GetInstance.AudioFormat;
            if (File.Exists(checkedPath))
            {
                recordedFile.AudioFilePath = checkedPath;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The list is rebuilt from disk each time the view is activated.
        /// </summary>
        public void Activated(object state)
        {
            RefreshRecordedFiles();
        }

        /// <summary>
        /// Raised for every real change of CurrentPlayState, before PropertyChanged.
        /// </summary>
        public event EventHandler<GenericEventArgs<BroadcastState>> ChangePlayStateHandler;
    }
}
