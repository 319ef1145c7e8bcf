using System.Windows.Media;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 标题栏上连续显示的一段文字
    /// </summary>
    public class MarkText
    {
        /// <summary>
        /// 文字内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 文字颜色
        /// </summary>
        public Color TextColor { get; set; }
    }
}
