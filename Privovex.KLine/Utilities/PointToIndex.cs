/*
 * Holds the data position that a chart coordinate maps to: the section index, the snapshot index
 * on the X axis, the time of the bottom axis element and the price on Y. It is marked for both
 * binary and data-contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 坐标位置所对应的快照（数据）索引
    /// </summary>
    [Serializable]
    [DataContract]
    public class PointToIndex
    {
        public PointToIndex()
        {
        }
        /// <summary>
        /// Copies all four values from another instance. A null argument throws
        /// NullReferenceException at the first property read.
        /// </summary>
        public PointToIndex(PointToIndex pointToIndex)
        {
            IndexOfSection = pointToIndex.IndexOfSection;
            XIndex = pointToIndex.XIndex;
            YPriceValue = pointToIndex.YPriceValue;
            ItemTime = pointToIndex.ItemTime;
        }

        #region 属性
        /// <summary>
        /// 坐标X轴（快照）索引（区段索引___快照索引）
        /// </summary>
        [DataMember]
        public int XIndex { get; set; }

        /// <summary>
        /// 快照所在区段的索引
        /// </summary>
        [DataMember]
        public int IndexOfSection { get; set; }

        /// <summary>
        /// 底部时间轴元素时间（K线图/走势图 注册事件 坐标轴元素时间）
        /// </summary>
        [DataMember]
        public long ItemTime { get; set; }

        /// <summary>
        /// 价格值
        /// </summary>
        [DataMember]
        public float YPriceValue { get; set; }

        #endregion
    }
}
