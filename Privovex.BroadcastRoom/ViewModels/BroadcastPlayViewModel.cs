/*
 * Backs the broadcast play controls: playback state and mode, elapsed time, praise count, and
 * microphone and speaker settings. The microphone properties delegate to a RecorderViewModel,
 * which is requested through InitRecorderViewHandler when first needed. Until one is supplied, the
 * microphone reads as level 0 and not muted. Speaker volume is kept here on a 0 to 10 scale and
 * pushed to the audio devices by the IsSpeakerMuted setter. Muting therefore sends 0 while the
 * stored volume is kept for unmuting.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Privovex.Audio;
using Privovex.Audio.AudioRecorder;
using Privovex.BroadcastRoom.Common;
using Privovex.BroadcastRoom.ViewModels.Course;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels
{
    public class BroadcastPlayViewModel : ViewModelBase
    {
        private BroadcastMode broadcastMode;
        private BroadcastState broadcastState;
        private bool isRoomOwner;
        private bool isSpeakerMuted;
        private ICommand muteMicrophoneCommand;
        private ICommand muteSpeakerCommand;
        private CourseViewModel ongoingCourse;
        private TimeSpan playtime;
        private int praiseCount;
        private float speakerVolume;

        /// <summary>
        /// Assigning the volume here also runs the IsSpeakerMuted setter, so construction already
        /// sends volume 10 to both audio devices.
        /// </summary>
        public BroadcastPlayViewModel()
        {
            SpeakerVolume = 10f;
        }

        #region Properties

        public bool IsRoomOwner
        {
            get { return isRoomOwner; }
            set
            {
                isRoomOwner = value;
                OnPropertyChanged("IsRoomOwner");
            }
        }

        /// <summary>
        /// Change notification is raised only when the value actually differs; CurrentBroadcastMode
        /// does the same.
        /// </summary>
        public BroadcastState CurrentBroadcastState
        {
            get { return broadcastState; }
            set
            {
                if (broadcastState != value)
                {
                    broadcastState = value;
                    OnPropertyChanged("CurrentBroadcastState");
                }
            }
        }

        public BroadcastMode CurrentBroadcastMode
        {
            get { return broadcastMode; }
            set
            {
                if (broadcastMode != value)
                {
                    broadcastMode = value;
                    OnPropertyChanged("CurrentBroadcastMode");
                }
            }
        }

        public TimeSpan Playtime
        {
            get { return playtime; }
            set
            {
                playtime = value;
                OnPropertyChanged("Playtime");
            }
        }

        public int PraiseCount
        {
            get { return praiseCount; }
            set
            {
                praiseCount = value;
                OnPropertyChanged("PraiseCount");
            }
        }

        public RecorderViewModel RecorderViewModel { get; set; }

        public double MicrophoneLevel
        {
            get
            {
                // Gives a handler the chance to attach a RecorderViewModel before the read. If
                // none is attached, the level reads 0.
                OnInitRecorderViewHandler();
                return RecorderViewModel != null
                           ? RecorderViewModel.MicrophoneLevel
                           : 0;
            }
            set
            {
                // Without a recorder, the assignment is dropped and no change is raised. Setting a
                // level also unmutes the microphone, which raises IsMicrophoneMuted as well.
                OnInitRecorderViewHandler();
                if (RecorderViewModel != null)
                {
                    RecorderViewModel.MicrophoneLevel = value;
                    IsMicrophoneMuted = false;
                    OnPropertyChanged("MicrophoneLevel");
                }
            }
        }

        public bool IsMicrophoneMuted
        {
            get
            {
                OnInitRecorderViewHandler();
                return RecorderViewModel != null && RecorderViewModel.IsMuted;
            }
            set
            {
                // While no recorder exists, reads return false and writes are ignored.
                OnInitRecorderViewHandler();
                if (RecorderViewModel != null)
                {
                    RecorderViewModel.IsMuted = value;
                    OnPropertyChanged("IsMicrophoneMuted");
                }
            }
        }

        public float SpeakerVolume
        {
            get { return speakerVolume; }
            set
            {
                // The field is stored before unmuting because the IsSpeakerMuted setter reads
                // SpeakerVolume to apply it. As a result, any new volume also ends a mute.
                speakerVolume = value;
                IsSpeakerMuted = false;
                OnPropertyChanged("SpeakerVolume");
            }
        }

        public bool IsSpeakerMuted
        {
            get { return isSpeakerMuted; }
            set
            {
                isSpeakerMuted = value;
                // Muting sends 0 to the devices but leaves SpeakerVolume untouched, so unmuting
                // restores the last volume. The device call runs on every assignment, even when
                // the value has not changed.
                SetActualSpeakerVolume(value ? 0 : SpeakerVolume);
                OnPropertyChanged("IsSpeakerMuted");
            }
        }

        public ICommand MuteMicrophoneCommand
        {
            get
            {
                // Created on first read and then reused. CanMute returns true, so both mute
                // commands can always execute.
                return muteMicrophoneCommand ??
                       (muteMicrophoneCommand = new RelayCommand(OnMuteMicrophoneCommand, para => CanMute()));
            }
        }

        public ICommand MuteSpeakerCommand
        {
            get
            {
                return muteSpeakerCommand ??
                       (muteSpeakerCommand = new RelayCommand(OnMuteSpeakerCommand, para => CanMute()));
            }
        }

        public CourseViewModel OngoingCourseViewModel
        {
            get { return ongoingCourse; }
            set
            {
                ongoingCourse = value;
                OnPropertyChanged("OngoingCourseViewModel");

                // 通知ChatRoom
                if (BroadcastInfo.GetInstance.IsInBroadcast)
                {
                    // The course is sent as an OngoingCourseNavigateMessage aimed at the
                    // PlayControl view, but only while BroadcastInfo reports a broadcast in
                    // progress. The property itself is set either way.
                    Messenger.Default.Send(new OngoingCourseNavigateMessage("PlayControl", ongoingCourse));
                }
            }
        }

        #endregion

        #region InitRecorderViewHandler

        /// <summary>
        /// Raised by reads and writes of the microphone properties while RecorderViewModel is null.
        /// Because the property is checked again after the event, a subscriber that assigns
        /// RecorderViewModel lets the pending read or write use it.
        /// </summary>
        public event EventHandler InitRecorderViewHandler;

        private void OnInitRecorderViewHandler()
        {
            if (RecorderViewModel == null)
            {
                var handler = InitRecorderViewHandler;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Private Methods

        private void SetActualSpeakerVolume(float volume)
        {
            try
            {
                // The scaled volume is cut to an integer: 5 gives 32767 and 2.5 gives 16383.
                AudioManager.setVolume(volume);

                // *10 = 65535
                MICHelper.SetVolume((int) (volume*65535/10));
            }
            catch (Exception)
            {
            }
        }

        private void OnMuteMicrophoneCommand(object para)
        {
            try
            {
                // Only an EventToCommandArgs<RoutedEventArgs> parameter toggles the mute; any
                // other parameter, including null, does nothing. An exception from the recorder
                // while toggling is reported in a message box.
                var args = para as EventToCommandArgs<RoutedEventArgs>;
                if (args != null)
                {
                    IsMicrophoneMuted = !IsMicrophoneMuted;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("更改录音设备的设置时，发生错误。请检查是否存在有效的录音设备。");
            }
        }

        private void OnMuteSpeakerCommand(object para)
        {
            // Follows the same parameter rule as the microphone command, but has no error
            // handling.
            var args = para as EventToCommandArgs<RoutedEventArgs>;
            if (args != null)
            {
                IsSpeakerMuted = !IsSpeakerMuted;
            }
        }

        private bool CanMute()
        {
            return true;
        }

        public void OnRaisePraise(object sender, GenericEventArgs<RaisePraise> e)
        {
            // The count from the event replaces the current value rather than being added to it.
            PraiseCount = e.Data.Count;
        }

        #endregion
    }
}
