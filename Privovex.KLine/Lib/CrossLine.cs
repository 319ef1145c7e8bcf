using System.Windows;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 十字线的状态
    /// </summary>
    public class CrossLine
    {
        /// <summary>
        /// 水平线
        /// </summary>
        public GraphicsLine HorizontalLine { get; set; }

        /// <summary>
        /// 竖直线
        /// </summary>
        public GraphicsLine VerticalLine { get; set; }

        /// <summary>
        /// 十字线的中心点
        /// </summary>
        public Point CenterPoint { get; set; }

        /// <summary>
        /// 所在数据的索引（K线从 1 起；分时为当天的分钟序号）
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 键盘移出画面时要定位到的K线索引
        /// </summary>
        public int NewIndex { get; set; }

        /// <summary>
        /// 图表移动后是否按 NewIndex 重画十字线
        /// </summary>
        public bool NeedRedrawByIndex { get; set; }

        /// <summary>
        /// 分时图中所在的天（1 为最新的一天）
        /// </summary>
        public int Day { get; set; }
    }
}
