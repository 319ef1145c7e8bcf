/*
 * Plain request record a chart fills in when it needs more items. It holds the chart type, stock
 * code, period, item count, whether the request is for synchronization, and where to read from
 * relative to FirstItemDateTime.
 */
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 图表需要补充数据时的请求信息
    /// </summary>
    public class RequestDrawingData
    {
        public DrawingType DrawingType { get; set; }

        public string Code { get; set; }

        public KLinePeriod Period { get; set; }

        public int Count { get; set; }

        public bool IsSynchronous { get; set; }

        public DataPosition Position { get; set; }

        /// <summary>
        /// 请求起点的时间
        /// </summary>
        public long FirstItemDateTime { get; set; }

        /// <summary>
        /// 是否从起点向后（更新的方向）读取
        /// </summary>
        public bool IsBackward { get; set; }
    }
}
