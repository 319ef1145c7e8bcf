/*
 * Sends outgoing synchronization states from a background thread, coalescing consecutive states of
 * the same drawing type. The callback runs no sooner than sendInterval milliseconds (500 by
 * default) after the previous call finished. AddOperation enqueues a state and starts the thread
 * on first use. The thread then polls the queue every 10 ms until StopWork sets stopWorkEvent.
 * stopOperationEvent wakes the thread out of an interval wait, so a newly added state can merge
 * into the one it holds.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using DrawingType = Privovex.Models.GlobalDefines.DrawingType;

namespace Privovex.KLine.Utilities{
    public class ConcurrentSendSynchronizationDataQueue : ConcurrentQueue<SynchronizationState>, IDisposable {
        private readonly Action<SynchronizationState> operationAction;
        private readonly int sendInterval;
        private bool isRunning;
        private DateTime previousSentTime;
        private ManualResetEvent stopOperationEvent;
        private ManualResetEvent stopWorkEvent;
        private Thread thread;

        public ConcurrentSendSynchronizationDataQueue(Action<SynchronizationState> action, int interval = 500) {
            stopOperationEvent = new ManualResetEvent(false);
            stopWorkEvent = new ManualResetEvent(false);
            operationAction = action;
            sendInterval = interval;
        }

        /// <summary>
        /// 先停下工作线程，再关闭它等待的事件
        /// </summary>
        public void Dispose() {
            StopWork();
            if (stopOperationEvent != null) {
                stopOperationEvent.Close();
                stopOperationEvent = null;
            }
            if (stopWorkEvent != null) {
                stopWorkEvent.Close();
                stopWorkEvent = null;
            }
        }

        public void AddOperation(SynchronizationState operationState) {
            Enqueue(operationState);
            StartOperation();
        }

        /// <summary>
        /// While the worker is draining, it will see the new item anyway. Otherwise, setting
        /// stopOperationEvent cuts short a pending interval wait so the held state can merge with
        /// the new one.
        /// </summary>
        private void StartOperation() {
            if (isRunning) {
                return;
            }
            stopOperationEvent.Set();
            StartThread();
        }

        private void StartThread() {
            if (thread == null) {
                // StopWork leaves both events set, so resetting them here keeps a restarted thread
                // from exiting at once.
                stopOperationEvent.Reset();
                stopWorkEvent.Reset();
                thread = new Thread(WorkerThread) { IsBackground = true };
                thread.Start();
            }
        }

        private void WorkerThread(object isOnce) {
            var oldState = new SynchronizationState {
                Type = DrawingType.Drawing_Undefine
            };
            while (!stopWorkEvent.WaitOne(10)) {
                isRunning = true;
                // This is cleared on each pass so an old signal does not cut short the next wait.
                stopOperationEvent.Reset();
                SynchronizationState operationState;
                while (TryDequeue(out operationState)) {
                    // For the same type, the states are merged and sent only if the interval has
                    // already passed; otherwise the merged state stays held. For a new type, the
                    // held state is sent first after waiting out the rest of the interval.
                    if (oldState.Type == operationState.Type) {
                        oldState = OperatePreviousState(MergeOperation(oldState, operationState), false);
                    } else {
                        OperatePreviousState(oldState, true);
                        oldState = operationState;
                    }
                }
                // Once the queue is empty, the held state is sent after the interval. If
                // AddOperation signals first, it stays held for the next pass.
                isRunning = false;
                oldState = OperatePreviousState(oldState, true);
            }
        }

        private SynchronizationState OperatePreviousState(SynchronizationState state, bool needWait) {
            try {
                if (state.Type == DrawingType.Drawing_Undefine) {
                    return state;
                }
                // Example: with an interval of 500 and the last send 200 ms ago, the remainder is
                // 300. With needWait, the thread waits up to 300 ms and sends unless it is
                // signalled; without needWait, the state is returned unsent. A state that was sent
                // comes back as Undefine.
                var offsetSentTime = DateTime.Now.Subtract(previousSentTime);
                var remainderInterval = sendInterval - (int)offsetSentTime.TotalMilliseconds;
                if (needWait) {
                    if (remainderInterval > 0 && stopOperationEvent.WaitOne(remainderInterval, false)) {
                        return state;
                    }
                } else {
                    if (remainderInterval > 0) {
                        return state;
                    }
                }
                StartWork(state);
                state.Type = DrawingType.Drawing_Undefine;
            } catch (ThreadAbortException) {
            }
            return state;
        }

        private void StartWork(SynchronizationState state) {
            operationAction(state);
            // The time is taken after the callback, so the interval counts from when the last send
            // finished.
            previousSentTime = DateTime.Now;
        }

        /// <summary>
        /// There is no type check here because the worker calls this only when both states share a
        /// type.
        /// </summary>
        private SynchronizationState MergeOperation(SynchronizationState oldState, SynchronizationState newState) {
            switch (newState.Type) {
                case DrawingType.Drawing_KLine:
                    foreach (var change in oldState.KLineState.Changes) {
                        newState.KLineState.UpdateChanges(change, false);
                    }
                    break;
                case DrawingType.Drawing_TimeSharing:
                    foreach (var change in oldState.TimeSharingState.Changes) {
                        newState.TimeSharingState.UpdateChanges(change, false);
                    }
                    break;
            }
            return newState;
        }

        /// <summary>
        /// 置位两个事件结束工作线程的等待与循环，并等它退出
        /// </summary>
        public void StopWork() {
            if (stopOperationEvent != null) {
                stopOperationEvent.Set();
            }
            if (stopWorkEvent != null) {
                stopWorkEvent.Set();
            }
            if (thread != null) {
                thread.Join();
                thread = null;
            }
        }
    }
}
