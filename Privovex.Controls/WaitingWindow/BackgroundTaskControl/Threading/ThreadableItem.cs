/*
 * Immutable pair of a background task's result and its optional message; the message defaults to
 * null.
 */
namespace Privovex.Controls.WaitingWindow.BackgroundTaskControl.Threading
{
    /// <summary>
    /// 后台任务的结果及提示信息
    /// </summary>
    public class ThreadableItem<T>
    {
        public ThreadableItem(T data, string message = null)
        {
            Data = data;
            Message = message;
        }

        public T Data { get; private set; }

        public string Message { get; private set; }
    }
}
