/*
 * Carries one queued chart drawing request. It names the chart and the operation, holds the state
 * data the drawing needs (K-line, time-sharing or real-time data, scale mode, drag distance) and
 * says whether synchronization data goes out afterwards. It has only properties; whoever takes it
 * from the queue decides which fields matter.
 */
using Privovex.KLine.Lib;
using Privovex.Models;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 图表绘图队列中的一项操作
    /// </summary>
    public class OperateCanvasState
    {
        public DrawingType DrawingType { get; set; }

        public DrawingOperation Operation { get; set; }

        public OperateGraphicsType GraphicsOperation { get; set; }

        /// <summary>
        /// 绘制后是否发送同步数据
        /// </summary>
        public bool NeedSendSynchronousData { get; set; }

        public KLineState KLineState { get; set; }

        public TimeSharingState TimeSharingState { get; set; }

        public RealtimeKLineInfo RealtimeKLineData { get; set; }

        public ScaleMode ScaleMode { get; set; }

        /// <summary>
        /// 横向拖动的距离
        /// </summary>
        public double MoveSpan { get; set; }
    }
}
