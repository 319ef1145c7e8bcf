/*
 * Serializable K-line chart state: cycle, index, width rank and last on-screen bar are saved,
 * while the bars just received are kept out of serialization. UpdateItemCount keeps stored
 * positions in step when bars are inserted at the left, shifting both the synchronized graphics
 * and the drawn graphics by the number of new bars.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Privovex.Models;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// K线图状态信息；构造函数的参数名与 JSON 键名对应，反序列化时使用
    /// </summary>
    [Serializable]
    [DataContract]
    public class KLineState : SynchronizationStateBase
    {
        /// <summary>
        /// 本次收到的K线，不参与同步
        /// </summary>
        [NonSerialized]
        public List<KLineInfo> KLines;

        /// <summary>
        /// Starts with an empty bar list and marks the state as K-line drawing.
        /// </summary>
        public KLineState(string code, int cycle, int index)
            : base(code)
        {
            Cycle = cycle;
            Index = index;
            KLines = new List<KLineInfo>();
            DrawingType = DrawingType.KLine;
        }

        /// <summary>
        /// K线周期（KLinePeriod）
        /// </summary>
        [DataMember]
        public int Cycle { get; set; }

        /// <summary>
        /// 指标（IndexType）
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// K线宽度等级
        /// </summary>
        [DataMember]
        public int WidthRank { get; set; }

        [DataMember]
        public int ScreenLastIndex { get; set; }

        [DataMember]
        public long ScreenLastDateTime { get; set; }

        /// <summary>
        /// 左侧补入 count 根K线：总数增加，已画图形的索引随之后移
        /// </summary>
        public void UpdateItemCount(int count)
        {
            // TotalCount grows by count, matching the shift applied to the graphics below.
            TotalCount += count;

            foreach (var graphics in SynchronousGraphicsList.Values)
            {
                // Only graphics implementing ISynchronousGraphics are moved; the rest are left
                // unchanged.
                var synchronousGraphics = graphics as ISynchronousGraphics;
                if (synchronousGraphics != null)
                {
                    synchronousGraphics.Move(count);
                }
            }

            foreach (var graphics in DrawnGraphicsList.Values)
            {
                // Start and end both shift, e.g. with 50 new bars an XIndex of 10 becomes 60.
                MoveIndex(graphics.StartIndex, count);
                MoveIndex(graphics.EndIndex, count);
            }
        }

        internal static void MoveIndex(PointToIndex index, int offset)
        {
            // A null index is skipped, so graphics without one are left as they are.
            if (index != null)
            {
                index.XIndex += offset;
            }
        }
    }
}
