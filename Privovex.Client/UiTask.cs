/*
 * Runs work on the thread pool and then calls done on the synchronization context captured by Run,
 * which is the UI thread when Run is called from it, with the error or null.
 */
using System;
using System.Threading.Tasks;
using Privovex.Log4net;

namespace Privovex.Client
{
    /// <summary>
    /// 在后台执行，结束后在界面线程上以异常（成功为 null）回调
    /// </summary>
    public static class UiTask
    {
        public static void Run(Action work, Action<Exception> done)
        {
            Task.Run(work).ContinueWith(task =>
            {
                // GetBaseException unwraps the task's AggregateException to the innermost error;
                // that error is logged and then passed to done.
                Exception error = task.Exception == null ? null : task.Exception.GetBaseException();
                if (error != null)
                {
                    Log4NetLogger.GetInstance.Logger.Error(error.Message);
                }
                done(error);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
