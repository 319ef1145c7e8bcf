using System.Windows;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// Time Sharing Spot
    /// 保存分时图上某一点的具体价格，比如最新值，买入量，卖出量等
    /// </summary>
    public class TimeSharingSpot
    {
        /// <summary>
        /// All values start at zero and nothing here keeps them consistent, for example TotalVolume
        /// with Volume, or BidVolume plus AskVolume with Volume. Position is a struct, so a
        /// returned copy cannot be edited in place; assign a new Point to move the spot.
        /// </summary>
        public TimeSharingSpot()
        {
        }

        /// <summary>
        /// 快照的时间戳
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the last value.
        /// 最新值
        /// </summary>
        /// <value>The last value.</value>
        public float LastValue { get; set; }

        /// <summary>
        /// Gets or sets the average.
        /// 平均值
        /// </summary>
        /// <value>The average.</value>
        public float Average { get; set; }

        /// <summary>
        /// Gets or sets the rise scope.
        /// 涨幅度
        /// </summary>
        /// <value>The rise scope.</value>
        public float RiseScope { get; set; }

        /// <summary>
        /// Gets or sets the position.
        /// 点的坐标
        /// </summary>
        /// <value>The position.</value>
        public Point Position { get; set; }

        /// <summary>
        /// Gets or sets the volume.
        /// 本快照瞬间量
        /// </summary>
        /// <value>The volume.</value>
        public long Volume { get; set; }

        /// <summary>
        /// Gets or sets the total volume.
        /// 总量
        /// </summary>
        /// <value>The total volume.</value>
        public long TotalVolume { get; set; }

        /// <summary>
        /// Gets or sets the turnover.
        /// 本快照瞬间额
        /// </summary>
        /// <value>The turnover.</value>
        public long Turnover { get; set; }

        /// <summary>
        /// Gets or sets the total turnover.
        /// 总额
        /// </summary>
        /// <value>The total turnover.</value>
        public long TotalTurnover { get; set; }

        /// <summary>
        /// Gets or sets the bid volume.
        /// 外盘、买入、主动买入
        /// </summary>
        /// <value>The bid volume.</value>
        public long BidVolume { get; set; }

        /// <summary>
        /// Gets or sets the ask volume.
        /// 内盘、卖出、主动卖出
        /// </summary>
        /// <value>The ask volume.</value>
        public long AskVolume { get; set; }
    }
}
