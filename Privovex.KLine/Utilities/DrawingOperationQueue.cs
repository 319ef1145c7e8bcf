/*
 * Runs each queued canvas operation through one callback on the calling thread, in order. An
 * operation added from inside the callback is only enqueued, because isRunning is set. The outer
 * loop runs it after the current operation returns.
 */
using System;
using System.Collections.Concurrent;

namespace Privovex.KLine.Utilities{
    public class DrawingOperationQueue : ConcurrentQueue<OperateCanvasState> {
        private readonly Action<OperateCanvasState> operationAction;
        private bool isRunning;

        public DrawingOperationQueue(Action<OperateCanvasState> action) {
            operationAction = action;
        }

        public void AddOperation(OperateCanvasState operationState) {
            Enqueue(operationState);
            StartOperation();
        }

        private void StartOperation() {
            if (isRunning) {
                return;
            }
            isRunning = true;
            OperateCanvasState operationState;
            while (TryDequeue(out operationState)) {
                operationAction(operationState);
            }
            isRunning = false;
        }
    }
}
