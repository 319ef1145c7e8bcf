using System.Windows;

namespace Privovex.Controls.Others.HtmlRender.HtmlRenderer.WPF
{
    /// <summary>
    /// 带数据的路由事件处理委托
    /// </summary>
    public delegate void RoutedEventHandler<T>(object sender, RoutedEvenArgs<T> args);

    /// <summary>
    /// 带数据的路由事件参数
    /// </summary>
    public class RoutedEvenArgs<T> : RoutedEventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RoutedEvenArgs(RoutedEvent routedEvent, object source, T data)
            : base(routedEvent, source)
        {
            Data = data;
        }

        /// <summary>
        /// 事件数据
        /// </summary>
        public T Data { get; private set; }
    }
}
