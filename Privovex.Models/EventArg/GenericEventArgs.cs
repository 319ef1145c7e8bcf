/*
 * Event arguments carrying two typed payloads that are fixed at construction.
 */
using System;

namespace Privovex.Models.EventArg
{
    /// <summary>
    /// 泛型事件参数
    /// </summary>
    public class GenericEventArgs<T1, T2> : EventArgs
    {
        /// <summary>
        /// The second payload is optional. Omitting it leaves Data2 at its type's default, such as
        /// null or zero.
        /// </summary>
        public GenericEventArgs(T1 t1, T2 t2 = default(T2))
        {
            Data1 = t1;
            Data2 = t2;
        }

        /// <summary>
        /// 数据1
        /// </summary>
        public T1 Data1 { get; private set; }

        /// <summary>
        /// 数据2
        /// </summary>
        public T2 Data2 { get; private set; }
    }
}
