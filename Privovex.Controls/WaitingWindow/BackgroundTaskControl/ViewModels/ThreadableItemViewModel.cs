/*
 * Run captures the calling thread's SynchronizationContext and sets IsBusy. It then runs Execute
 * on a Task.Factory task and posts Complete back to that context, or calls Complete on the worker
 * when there is none. An exception from Execute becomes the message and is logged, and Complete
 * still clears IsBusy. The generic subclass runs TaskFunc on the worker and parks its data in
 * pendingResult. Complete then publishes it as Result on the context's thread, before the base
 * clears IsBusy.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Privovex.Controls.WaitingWindow.BackgroundTaskControl.Threading;
using Privovex.Log4net;
using Privovex.Utilities.Common;

namespace Privovex.Controls.WaitingWindow.BackgroundTaskControl.ViewModels
{
    /// <summary>
    /// 在后台线程执行任务，执行期间 IsBusy 为 true；结束后回到调用 Run 的线程（界面线程）上报告
    /// </summary>
    public class ThreadableItemViewModel : ViewModelBase
    {
        private bool isBusy;
        private string message;

        public Action TaskAction { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            protected set
            {
                // Notification is raised only on a real change, so setting true twice fires once.
                if (isBusy != value)
                {
                    isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        /// <summary>
        /// 任务的提示或错误信息
        /// </summary>
        public string Message
        {
            get { return message; }
            protected set
            {
                if (message != value)
                {
                    message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public void Run()
        {
            // Read before the task starts, because on the worker thread Current is a different
            // context.
            var context = SynchronizationContext.Current;
            IsBusy = true;
            Task.Factory.StartNew(() =>
            {
                string result = null;
                try
                {
                    result = Execute();
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                    Log4NetLogger.GetInstance.Logger.Error("执行后台任务时，发生错误：" + ex.Message);
                }

                // With no context, Complete and its property-change notifications run on the
                // worker thread.
                if (context == null)
                {
                    Complete(result);
                }
                else
                {
                    context.Post(state => Complete(result), null);
                }
            });
        }

        /// <summary>
        /// 在后台线程执行，返回提示信息
        /// </summary>
        protected virtual string Execute()
        {
            if (TaskAction != null)
            {
                TaskAction();
            }

            // With no TaskAction, Run still goes through a full busy-then-complete cycle and
            // leaves Message null.
            return null;
        }

        protected virtual void Complete(string resultMessage)
        {
            Message = resultMessage;
            IsBusy = false;
        }
    }

    /// <summary>
    /// 有返回结果的后台任务
    /// </summary>
    public class ThreadableItemViewModel<T> : ThreadableItemViewModel
    {
        private T result;
        /// <summary>
        /// Written by Execute on the worker and moved to Result by Complete.
        /// </summary>
        private T pendingResult;

        public Func<ThreadableItem<T>> TaskFunc { get; set; }

        public T Result
        {
            get { return result; }
            private set
            {
                result = value;
                OnPropertyChanged("Result");
            }
        }

        protected override string Execute()
        {
            // Reset first, so a run whose TaskFunc is null, returns null or throws publishes
            // default(T) rather than the previous data.
            pendingResult = default(T);
            if (TaskFunc == null)
            {
                return null;
            }

            var item = TaskFunc();
            if (item == null)
            {
                return null;
            }

            pendingResult = item.Data;
            return item.Message;
        }

        protected override void Complete(string resultMessage)
        {
            // Result is set before base.Complete clears IsBusy, so listeners reacting to IsBusy
            // going false already see the new Result. The Result setter notifies even when the
            // value is unchanged.
            Result = pendingResult;
            base.Complete(resultMessage);
        }
    }
}
