/*
 * Holds one recording in the replay list: its subdirectory name, the paths of its index, data and
 * audio files, and the audio length. These are filled in when the list is built from disk. Only
 * IsPlaying raises change notification, and only when its value actually changes.
 */
using System;
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels
{
    /// <summary>
    /// 已录制的回放文件的界面数据模型。
    /// </summary>
    public class RecordedFileViewModel : ViewModelBase
    {
        /// <summary>
        /// 录制文件所在的子目录名。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 音频文件的时长。
        /// </summary>
        public TimeSpan Duration { get; set; }

        private bool isPlaying;
        /// <summary>
        /// 是否正在播放。
        /// </summary>
        public bool IsPlaying
        {
            get { return isPlaying; }
            set
            {
                if (value != isPlaying)
                {
                    isPlaying = value;
                    OnPropertyChanged("IsPlaying");
                }
            }
        }

        /// <summary>
        /// Also the subdirectory name; rebuilding the list matches the playing entry by this value.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 音频文件的路径。
        /// </summary>
        public string AudioFilePath { get; set; }

        /// <summary>
        /// 索引文件的路径。
        /// </summary>
        public string IndexFilePath { get; set; }

        /// <summary>
        /// 数据文件的路径。
        /// </summary>
        public string DataFilePath { get; set; }
    }
}
