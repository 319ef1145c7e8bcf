namespace Privovex.Models.Other
{
    /// <summary>
    /// 连接会话对象
    /// 这里会话与HTTP的那种带状态的会话不同，没有连接状态，简单对象与连接绑定
    /// </summary>
    /// <typeparam name="T">绑定的
    /// 对象类型</typeparam>
    public class SessionObject<T>
    {
        /// <summary>
        /// 构造一个会话
        /// </summary>
        /// <param name="t">绑定的对象</param>
        /// <param name="sessionId">会话Id</param>
        public SessionObject(T t, int sessionId)
        {
            // Stored as given. For a reference type T the caller's object is shared, not copied.
            Data = t;

            SessionId = sessionId;
        }

        /// <summary>
        /// 绑定的对象
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        ///会话Id 
        /// </summary>
        public int SessionId { get; set; }
    }
}
