using System;

namespace Privovex.Controls.Others.SmithHtmlEditor.Views
{
    /// <summary>
    /// 属性改变事件参数
    /// </summary>
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// 旧值
        /// </summary>
        public T OldValue { get; private set; }

        /// <summary>
        /// 新值
        /// </summary>
        public T NewValue { get; private set; }
    }
}
