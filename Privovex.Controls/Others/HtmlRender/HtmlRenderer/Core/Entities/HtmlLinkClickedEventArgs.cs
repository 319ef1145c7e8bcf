using System;

namespace Privovex.Controls.Others.HtmlRender.HtmlRenderer.Core.Entities
{
    /// <summary>
    /// 链接点击事件参数
    /// </summary>
    public class HtmlLinkClickedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public HtmlLinkClickedEventArgs(string link)
        {
            Link = link;
        }

        /// <summary>
        /// 链接地址（href）
        /// </summary>
        public string Link { get; private set; }

        /// <summary>
        /// 是否已处理
        /// </summary>
        public bool Handled { get; set; }
    }
}
