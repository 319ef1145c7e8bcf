/*
 * Immutable pairing of an event's sender with its typed arguments, so both travel together as one
 * value.
 */
using System;

namespace Privovex.Models.EventArg
{
    /// <summary>
    /// 事件集合
    /// </summary>
    public class EventToCommandArgs<T> where T : EventArgs
    {
        /// <summary>
        /// T is limited to EventArgs subtypes. Both values are fixed here because the setters are
        /// private.
        /// </summary>
        public EventToCommandArgs(object sender, T arg)
        {
            Sender = sender;
            Arg = arg;
        }

        /// <summary>
        /// 事件对象
        /// </summary>
        public object Sender { get; private set; }

        /// <summary>
        /// 事件参数
        /// </summary>
        public T Arg { get; private set; }
    }
}
