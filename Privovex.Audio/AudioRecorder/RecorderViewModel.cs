/*
 * Records the microphone through NAudio while PlaybackFileSaverService records chart data.
 * BeginRecording starts both, and StopCommand only asks the device to stop. OnDataAvailable scales
 * each buffer and writes it to the temp WAV file. OnRecordingStopped releases the device, finishes
 * the saver, encodes the MP3 into a new playback folder, removes temp files and reloads the list.
 * CurrentRecordingState gates the two commands.
 */
using System;
using System.Windows.Input;
using NAudio.MediaFoundation;
using NAudio.Wave;
using Privovex.Audio.AudioUtility;
using Privovex.Log4net;
using Privovex.Services;
using Privovex.Utilities.Common;

namespace Privovex.Audio.AudioRecorder
{
    /// <summary>
    /// 录音：开始时 PlaybackFileSaverService 开始记录同步数据，麦克风录进它的临时 wav 文件；
    /// 停止后索引、数据和转成 mp3 的录音一起存入回放目录。
    /// </summary>
    public class RecorderViewModel : ViewModelBase
    {
        /// <summary>
        /// 100 leaves samples unchanged.
        /// </summary>
        private double microphoneLevel = 100;
        private bool isMuted;
        private RecordingState recordingState;
        private WaveInEvent waveIn;
        private WaveFileWriter writer;
        private ICommand beginRecordingCommand;
        private ICommand stopCommand;

        /// <summary>
        /// 麦克风音量 0～100，录音按它缩放
        /// </summary>
        public double MicrophoneLevel
        {
            get { return microphoneLevel; }
            set
            {
                microphoneLevel = value;
                OnPropertyChanged("MicrophoneLevel");
            }
        }

        /// <summary>
        /// 静音时录入的是静音
        /// </summary>
        public bool IsMuted
        {
            get { return isMuted; }
            set
            {
                isMuted = value;
                OnPropertyChanged("IsMuted");
            }
        }

        public RecordingState CurrentRecordingState
        {
            get { return recordingState; }
            set
            {
                recordingState = value;
                OnPropertyChanged("CurrentRecordingState");
            }
        }

        public ICommand BeginRecordingCommand
        {
            // Enabled only while Stopped, so a second begin cannot replace waveIn during a
            // recording.
            get { return beginRecordingCommand ?? (beginRecordingCommand = new RelayCommand(p => BeginRecording(), p => CurrentRecordingState == RecordingState.Stopped)); }
        }

        public ICommand StopCommand
        {
            // Only requests the stop; saving happens in OnRecordingStopped.
            get { return stopCommand ?? (stopCommand = new RelayCommand(p => waveIn.StopRecording(), p => CurrentRecordingState == RecordingState.Recording)); }
        }

        private void BeginRecording()
        {
            var saver = PlaybackFileSaverService.GetInstance;
            // The saver must begin first so that TempMediaFileName refers to this session.
            saver.BeginRecording();
            // 44100 Hz mono at NAudio's default 16 bits, which is why OnDataAvailable handles
            // two-byte samples.
            waveIn = new WaveInEvent { WaveFormat = new WaveFormat(44100, 1) };
            writer = new WaveFileWriter(saver.TempMediaFileName, waveIn.WaveFormat);
            waveIn.DataAvailable += OnDataAvailable;
            waveIn.RecordingStopped += OnRecordingStopped;
            waveIn.StartRecording();
            CurrentRecordingState = RecordingState.Recording;
        }

        private void OnDataAvailable(object sender, WaveInEventArgs e)
        {
            // Level 50 gives 0.5, so a sample of 1000 becomes 500; muted gives 0.
            var scale = IsMuted ? 0 : MicrophoneLevel / 100;
            // The i + 1 bound skips an odd trailing byte rather than reading past BytesRecorded.
            for (var i = 0; i + 1 < e.BytesRecorded; i += 2)
            {
                // Writes the scaled sample back little-endian, in place, before the buffer is
                // written out.
                var sample = (short)(BitConverter.ToInt16(e.Buffer, i) * scale);
                e.Buffer[i] = (byte)sample;
                e.Buffer[i + 1] = (byte)(sample >> 8);
            }
            writer.Write(e.Buffer, 0, e.BytesRecorded);
        }

        /// <summary>
        /// 以录制结束的时间为回放名
        /// </summary>
        private void OnRecordingStopped(object sender, StoppedEventArgs e)
        {
            // The writer is disposed before the temp WAV is reopened below, so the file is
            // complete when it is read.
            waveIn.Dispose();
            writer.Dispose();
            var saver = PlaybackFileSaverService.GetInstance;
            saver.FinishRecording();
            try
            {
                // The folder is named from the stop time as 14 digits, yyyyMMddHHmmss. If it
                // cannot be created, nothing is copied or encoded, but the temp files are still
                // deleted.
                if (saver.CreatePlaybackFolder(DateTime.Now.ToString("yyyyMMddHHmmss")))
                {
                    saver.CopyFileToPlaybackDirectory();
                    using (var reader = new WaveFileReader(saver.TempMediaFileName))
                    {
                        MediaFoundationEncoder.EncodeToMp3(reader, saver.FinalDataFileNameWithoutExt + saver.AudioFormat);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; cleanup and the state reset below still run.
                Log4NetLogger.GetInstance.Logger.Error("保存录音时，发生错误：" + ex.Message);
            }
            saver.DeleteTempRecordedFiles();
            saver.ReloadRecordedFiles();
            // Set last, so a new recording can begin only after all file work is done.
            CurrentRecordingState = RecordingState.Stopped;
        }

        protected override void OnDispose()
        {
            // Stopping raises RecordingStopped, which saves what was recorded so far.
            if (CurrentRecordingState == RecordingState.Recording)
            {
                waveIn.StopRecording();
            }
        }
    }
}
