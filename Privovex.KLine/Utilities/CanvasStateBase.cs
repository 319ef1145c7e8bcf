/*
 * Tracks outstanding data requests by session id so each reply can be matched to its purpose. All
 * access to the map goes through a lock, and Reset, a new load or a reply removes entries, so late
 * replies to dropped requests are not found.
 */
using System.Collections.Generic;
using System.Linq;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 记录已发出的数据请求（会话号 → 用途），用来识别返回的数据
    /// </summary>
    public abstract class CanvasStateBase
    {
        /// <summary>
        /// Shared by every member and always used under a lock on itself.
        /// </summary>
        private readonly Dictionary<int, RequestDataState> requests = new Dictionary<int, RequestDataState>();

        public string Code { get; private set; }

        protected void Reset(string code)
        {
            lock (requests)
            {
                // Code and the request map change together under the lock.
                Code = code;
                requests.Clear();
            }
        }

        /// <summary>
        /// 新的载入使之前的请求作废，其返回的数据将被忽略
        /// </summary>
        public void AddRequest(int sessionId, RequestDataState state, bool isNewLoad)
        {
            lock (requests)
            {
                // A new load drops earlier requests, so their replies find no entry.
                if (isNewLoad)
                {
                    requests.Clear();
                }

                // A repeated session id replaces the earlier entry rather than adding a second
                // one.
                requests[sessionId] = state;
            }
        }

        /// <summary>
        /// 取出请求的用途，未知的会话号返回 null；取出后该请求即算已答复
        /// </summary>
        public RequestDataState GetRequest(int sessionId)
        {
            lock (requests)
            {
                RequestDataState state;
                if (!requests.TryGetValue(sessionId, out state))
                {
                    // Null for a reply that was never requested, was dropped or was already
                    // answered.
                    return null;
                }

                // Removed so a second reply with the same id returns null.
                requests.Remove(sessionId);
                return state;
            }
        }

        /// <summary>
        /// 补充数据的请求尚未答复时不再请求
        /// </summary>
        public bool CanRequestAdditionalData()
        {
            lock (requests)
            {
                // True when nothing is outstanding, because All holds on an empty set; false while
                // any request for a position other than Current awaits a reply.
                return requests.Values.All(r => r.Position == DataPosition.Current);
            }
        }
    }
}
