using System;
using System.Threading;
using Privovex.BroadcastRoom.ViewModels;
using Privovex.Log4net;

namespace Privovex.BroadcastRoom.Common
{
    /// <summary>
    /// Replays one recording on a worker thread. The reader is opened only in the constructor and
    /// Free disposes it, so one helper gives one pass.
    /// </summary>
    public class PlaybackHelper
    {
        private readonly PlaybackFileReader fileReader;
        private readonly RecordedFileViewModel recordedFileViewModel;
        private ManualResetEvent stopEvent;
        private Thread thread;

        public PlaybackHelper(RecordedFileViewModel recordedFileViewModel)
        {
            this.recordedFileViewModel = recordedFileViewModel;
            fileReader = new PlaybackFileReader(recordedFileViewModel.IndexFilePath, recordedFileViewModel.DataFilePath);
        }

        /// <summary>
        /// Reading this has a side effect: once the thread has ended, it frees the thread and the
        /// reader.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                // Read once: the worker may free the thread between the check and the join.
                var worker = thread;
                if (worker != null)
                {
                    if (worker.Join(0) == false)
                    {
                        return true;
                    }

                    Free();
                }

                return false;
            }
        }

        public event EventHandler PlayingFinished;

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }

            stopEvent = new ManualResetEvent(false);

            thread = new Thread(WorkerThread);
            thread.Start();
        }

        public void Stop()
        {
            // The event is set so that a pending wait in WorkerThread returns. Join then waits for
            // the thread, which frees everything itself.
            SignalToStop();
            WaitForStop();
        }

        public void SignalToStop()
        {
            if (thread != null)
            {
                stopEvent.Set();
            }
        }

        private void WaitForStop()
        {
            var worker = thread;
            if (worker != null)
            {
                worker.Join();
            }
        }

        private void Free()
        {
            thread = null;

            fileReader.Dispose();
        }

        private void WorkerThread(object state)
        {
            var drift = new TimeSpan(0);
            while (stopEvent.WaitOne(0, false) == false)
            {
                var nowTime = DateTime.Now;
                var tuple = fileReader.GetSynchronizationData();
                if (tuple == null)
                {
                    break;
                }
                try
                {
                    var offset = tuple.Item1.Offset;
                    // Drift is how far the previous send fell behind its planned time. The next
                    // wait is shortened by it: an offset of 300 after a 120 ms lag waits 180 ms.
                    // Zero or less sends at once.
                    var realOffset = offset - (int) drift.TotalMilliseconds;

                    if (realOffset > 0)
                    {
                        if (stopEvent.WaitOne(realOffset, false))
                        {
                            break;
                        }
                    }
                    BroadcastInfo.GetInstance.SendReplayData(tuple.Item1.Type, tuple.Item2);
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // A failed send is logged with its offset, and playback moves on to the next
                    // record.
                    Thread.Sleep(1);
                    Log4NetLogger.GetInstance.Logger.Error(string.Format("回放文件({0})时，在{1}处发生错误:{2}。", recordedFileViewModel.FileName, tuple.Item1.Offset, ex.Message));
                }
                finally
                {
                    // The time taken beyond this record's planned wait, so a full wait is not counted.
                    drift = DateTime.Now.Subtract(nowTime) - TimeSpan.FromMilliseconds(tuple.Item1.Offset - (int) drift.TotalMilliseconds);
                }
            }

            Free();

            // Raised on the worker thread, whether the index ran out or a stop was signalled. UI
            // handlers have to marshal the call themselves.
            if (PlayingFinished != null)
            {
                PlayingFinished(this, new EventArgs());
            }
        }
    }
}
