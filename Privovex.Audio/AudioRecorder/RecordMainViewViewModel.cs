/*
 * Builds the recorder only on demand: InitSoundDevice creates RecorderViewModel and its
 * RecorderView once, and only if NAudio reports at least one input device. Disposing this view
 * model disposes the recorder.
 */
using System.Windows;
using NAudio.Wave;
using Privovex.Utilities.Common;

namespace Privovex.Audio.AudioRecorder
{
    /// <summary>
    /// 录音区：有录音设备时才建立录音界面
    /// </summary>
    public class RecordMainViewViewModel : ViewModelBase
    {
        private FrameworkElement currentView;

        public RecorderViewModel RecorderViewModel { get; private set; }

        /// <summary>
        /// 录音界面，其 DataContext 为 RecorderViewModel
        /// </summary>
        public FrameworkElement CurrentView
        {
            get { return currentView; }
            private set
            {
                currentView = value;
                // Raises change notification so that a bound content host shows the new view.
                OnPropertyChanged("CurrentView");
            }
        }

        /// <summary>
        /// 已建立或有录音设备时返回 true
        /// </summary>
        public bool InitSoundDevice()
        {
            // With no device it returns false and can be called again later. Once the recorder
            // exists, later calls return true without rebuilding it.
            if (RecorderViewModel == null && WaveInEvent.DeviceCount > 0)
            {
                RecorderViewModel = new RecorderViewModel();
                CurrentView = new RecorderView { DataContext = RecorderViewModel };
            }
            return RecorderViewModel != null;
        }

        protected override void OnDispose()
        {
            if (RecorderViewModel != null)
            {
                RecorderViewModel.Dispose();
            }
        }
    }
}
