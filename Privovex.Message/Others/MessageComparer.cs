/*
 * Orders any timestamped items newest first.
 */
using System.Collections.Generic;
using Privovex.Models.Other;

namespace Privovex.Message.Others
{
    /// <summary>
    /// 按时间排列消息，新的在前；时间相同的保持加入的先后
    /// </summary>
    public class MessageComparer<T> : IComparer<T> where T : ITimestamp
    {
        public int Compare(T x, T y)
        {
            // The arguments are swapped to reverse the order. Example: times 100 and 200 are
            // compared as 200 against 100, which puts the later item first.
            return y.Timestamp.CompareTo(x.Timestamp);
        }
    }
}
