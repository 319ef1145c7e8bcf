/*
 * Delivers received synchronization states to one callback in arrival order, on the thread that
 * adds them, and can hold them back while data is awaited. After SetWorkState(false) the backlog
 * is folded into one state and delivered once; otherwise each state is delivered as it is
 * dequeued.
 */
using System;
using System.Collections.Concurrent;
using DrawingType = Privovex.Models.GlobalDefines.DrawingType;

namespace Privovex.KLine.Utilities{
    public class ConcurrentReceiveSynchronizationDataQueue : ConcurrentQueue<SynchronizationState> {
        private readonly Action<SynchronizationState> operationAction;
        private bool isRunning;
        private bool needMerge;
        private bool waitForData;

        public ConcurrentReceiveSynchronizationDataQueue(Action<SynchronizationState> action) {
            operationAction = action;
        }

        public void Init() {
            isRunning = false;
            waitForData = false;
            needMerge = false;
        }

        public void AddOperation(SynchronizationState operationState) {
            Enqueue(operationState);
            StartOperation();
        }

        public void SetWorkState(bool isWaiting) {
            waitForData = isWaiting;
            needMerge = !waitForData;
            if (!isWaiting) {
                StartOperation();
            }
        }

        /// <summary>
        /// isRunning makes a call made from inside the callback only enqueue, so the outer loop
        /// delivers that item; waitForData leaves everything queued.
        /// </summary>
        private void StartOperation() {
            if (isRunning || waitForData) {
                return;
            }
            isRunning = true;
            // Undefine means nothing has been merged yet; StartWork skips it, so the call after
            // the loop does nothing outside merge mode.
            var oldState = new SynchronizationState {
                Type = DrawingType.Drawing_Undefine
            };
            SynchronizationState operationState;
            // Checking waitForData on each pass lets the callback pause the queue mid-drain, and
            // whatever remains stays queued.
            while (!waitForData && TryDequeue(out operationState)) {
                if (needMerge) {
                    oldState = MergeOperation(oldState, operationState);
                } else {
                    StartWork(operationState);
                }
            }
            // Merge mode covers only the backlog drained right after resuming.
            needMerge = false;
            isRunning = false;
            StartWork(oldState);
        }

        private void StartWork(SynchronizationState state) {
            if (state.Type == DrawingType.Drawing_Undefine) {
                return;
            }
            operationAction(state);
        }

        /// <summary>
        /// Example: the backlog is KLine A, then KLine B. A replaces the Undefine start. B then
        /// receives each of A's changes through UpdateChanges(change, false) and becomes the state
        /// that is delivered. A state of another type replaces the held one outright.
        /// </summary>
        private SynchronizationState MergeOperation(SynchronizationState oldState, SynchronizationState newState) {
            var type = newState.Type;
            if (oldState.Type != type) {
                return newState;
            }
            switch (type) {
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
    }
}
