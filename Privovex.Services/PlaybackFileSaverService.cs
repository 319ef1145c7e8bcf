/*
 * Records playback data as pairs of temporary files: binary blocks go to a .dat file and one text
 * line per block goes to a .ind file. WriteSynchronousData keeps the latest block for each
 * Synchronization type and, while a recording runs, buffers it for the files. BeginRecording
 * chooses fresh temp names and replays the current cached block. FinishRecording flushes both
 * buffers. After that, CreatePlaybackFolder picks the final location and
 * CopyFileToPlaybackDirectory copies the files there. DeleteTempRecordedFiles removes the
 * temporaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Privovex.Models.Playback;

namespace Privovex.Services
{
    /// <summary>
    /// 回放保存
    /// </summary>
    public class PlaybackFileSaverService
    {
        /// <summary>
        /// 数据写入
        /// </summary>
        private readonly List<byte> dataBytes = new List<byte>();

        /// <summary>
        /// 索引写入
        /// </summary>
        private readonly List<string> indexList = new List<string>();

        private static PlaybackFileSaverService instance;

        private readonly object lockWriteData = new object();
        private readonly object lockWriteIndex = new object();

        /// <summary>
        /// 回放文件路径
        /// </summary>
        private readonly string playbackDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Privovex\Playback\");

        /// <summary>
        /// 加速，频道，更新
        /// </summary>
        private readonly Dictionary<Synchronization, byte[]> synchronizationData;

        private string fileName;
        private DateTime recordTime;
        private string tempDataFileName;
        private string tempIndexFileName;

        public Action ReloadRecordedFiles = () => { };

        private PlaybackFileSaverService()
        {
            // Every Synchronization value gets a key up front, so lookups by any type never throw.
            // A null entry means nothing has been cached for that type yet, and
            // WriteSynchronousData ignores null data.
            synchronizationData = new Dictionary<Synchronization, byte[]>();

            foreach (Synchronization value in Enum.GetValues(typeof (Synchronization)))
            {
                synchronizationData[value] = null; //初始全部为NULL
            }
        }

        public string AudioFormat
        {
            get { return ".mp3"; }
        }

        public string PlaybackDirectory
        {
            get { return playbackDirectory; }
        }

        public string TempMediaFileName { get; private set; }

        public string FinalDataFileNameWithoutExt { get; private set; }

        private bool IsRecording { get; set; }

        public static PlaybackFileSaverService GetInstance
        {
            // The single shared instance is created on first access, and all recording state and
            // buffers live on it.
            get { return instance ?? (instance = new PlaybackFileSaverService()); }
        }

        /// <summary>
        /// 临时文件名，包含：索引，媒体，数据文件
        /// </summary>
        private string TempFileName
        {
            get { return Path.Combine(Path.GetTempPath(), fileName); }
        }

        /// <summary>
        /// Type of the most recently cached block. It starts as the enum's default value, and
        /// BeginRecording replays only this type's cached bytes.
        /// </summary>
        private Synchronization CurrentSynchronizationDataType { get; set; }

        /// <summary>
        /// 开始录制
        /// </summary>
        public void BeginRecording()
        {
            // A fresh GUID gives each recording unique index, data and audio file names in the
            // system temp folder.
            fileName = Guid.NewGuid().ToString();
            tempIndexFileName = TempFileName + ".ind"; //创建索引文件
            tempDataFileName = TempFileName + ".dat"; //创建二进制文件
            TempMediaFileName = TempFileName + ".wav"; //创建WAV文件
            recordTime = DateTime.Now;

            // This writes directly, with needRecordToCache false, before IsRecording is set, so
            // the recording opens with the latest cached state. If nothing is cached for that
            // type, nothing is written. recordTime is set just before, so this first entry's
            // elapsed time is near zero.
            WriteSynchronousData(synchronizationData[CurrentSynchronizationDataType], CurrentSynchronizationDataType,
                false); //写入当前的同步信息
            IsRecording = true;
        }

        /// <summary>
        /// 记录结束，将缓存数据刷新出去
        /// </summary>
        public void FinishRecording()
        {
            // Buffers are flushed only if a recording was active. Otherwise the clears below
            // discard whatever was buffered.
            if (IsRecording)
            {
                IsRecording = false;
                WriteToIndex();
                WriteToData();
            }
            lock (lockWriteIndex)
            {
                indexList.Clear();
            }
            lock (lockWriteData)
            {
                dataBytes.Clear();
            }
        }

        /// <summary>
        /// 创建文件夹，存储每次回放的记录
        /// </summary>
        public bool CreatePlaybackFolder(string folderName)
        {
            // 在回放目录中创建文件
            var dir = new DirectoryInfo(Path.Combine(PlaybackDirectory, folderName));
            // Returns false and leaves FinalDataFileNameWithoutExt unchanged when the folder
            // already exists. On success, a folder named X gives the target base path
            // PlaybackDirectory/X/X, which CopyFileToPlaybackDirectory then uses.
            if (dir.Exists == false) // 文件夹不存在
            {
                dir.Create();
                FinalDataFileNameWithoutExt = Path.Combine(dir.FullName, folderName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 将索引、二进制文件拷贝至回放目录
        /// </summary>
        public void CopyFileToPlaybackDirectory()
        {
            // Expects FinishRecording to have flushed both temp files and CreatePlaybackFolder to
            // have set the target base path. Existing targets are overwritten, and the audio temp
            // file is not copied here.
            var indexInfo = new FileInfo(tempIndexFileName);
            indexInfo.CopyTo(FinalDataFileNameWithoutExt + ".ind", true);
            var dataInfo = new FileInfo(tempDataFileName);
            dataInfo.CopyTo(FinalDataFileNameWithoutExt + ".dat", true);
        }

        /// <summary>
        /// 写入同步数据
        /// </summary>
        /// <param name="needRecordToCache">true - 记录到同步数据缓存区； 否则，直接写到文件中。</param>
        public void WriteSynchronousData(byte[] data, Synchronization type, bool needRecordToCache = true)
        {
            if (data == null || data.Length == 0)
            {
                return;
            }

            // Outside a recording, data is only cached so that the next BeginRecording can replay
            // it. During a recording, it is both cached and written. Null or empty data is dropped
            // before either happens.
            if (needRecordToCache)
            {
                synchronizationData[type] = data;
                CurrentSynchronizationDataType = type;
                if (!IsRecording)
                {
                    return;
                }
            }

            // Each index line carries the length of the block appended to the data buffer right
            // after it, which keeps the two files in step.
            WriteToIndex(CreateIndexString(data.Length, type));
            WriteToData(data);
        }

        /// <summary>
        /// 删除临时文件
        /// </summary>
        public void DeleteTempRecordedFiles()
        {
            // Missing files are skipped, including names that were never set because no recording
            // began.
            DeleteTempFile(TempMediaFileName);
            DeleteTempFile(tempIndexFileName);
            DeleteTempFile(tempDataFileName);
        }

        /// <summary>
        /// 写入索引
        /// </summary>
        private void WriteToIndex(string indexData = "")
        {
            lock (lockWriteIndex) //同步写操作
            {
                // An empty or omitted indexData forces a flush. Otherwise the line is buffered,
                // and the buffer is written once it holds more than 100 lines, that is, on the
                // 101st.
                var isForce = true;
                if (!string.IsNullOrEmpty(indexData))
                {
                    indexList.Add(indexData);
                    isForce = false;
                }
                if (indexList.Count > 100 || isForce) //数据积累到一定程度后再次操作文件
                {
                    File.AppendAllLines(tempIndexFileName, indexList);
                    indexList.Clear();
                }
            }
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        private void WriteToData(IEnumerable<byte> data = null)
        {
            lock (lockWriteData) //同步写操作
            {
                // A null argument forces a flush. Otherwise bytes are buffered until the buffer
                // exceeds 2,097,152 bytes (2 MiB), and then appended to the temp data file.
                var isForce = true;
                if (data != null)
                {
                    dataBytes.AddRange(data);
                    isForce = false;
                }
                if (dataBytes.Count > 1024*1024*2 || isForce) //数据积累到一定程度后再次操作文件
                {
                    AppendAllBytes(tempDataFileName, dataBytes);
                    dataBytes.Clear();
                }
            }
        }

        private void AppendAllBytes(string path, List<byte> bytes)
        {
            // FileMode.Append creates the file if it does not exist and places every write at its
            // end.
            using (var stream = new FileStream(path, FileMode.Append))
            {
                stream.Write(bytes.ToArray(), 0, bytes.Count);
                stream.Flush();
            }
        }

        /// <summary>
        /// 创建索引字符串
        /// </summary>
        private string CreateIndexString(int dataLength, Synchronization type)
        {
            // Each line is "elapsed type length", separated by spaces. For example, 1250 ms after
            // the previous entry, a 512-byte block of a type whose value is 2 gives "1250 2 512".
            var currentTime = DateTime.Now;
            var indexArgs = new List<object>
            {
                (int) (currentTime - recordTime).TotalMilliseconds,
                (int) type,
                dataLength
            };
            // Moving the reference point here makes each elapsed value relative to the previous
            // entry rather than to the start of the recording.
            recordTime = currentTime;

            return string.Join(" ", indexArgs);
        }

        private void DeleteTempFile(string tempFile)
        {
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
        }
    }
}
