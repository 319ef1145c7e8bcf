using System;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 绘图时需要绘制的内容（可组合）
    /// </summary>
    [Flags]
    public enum OperateGraphicsType
    {
        /// <summary>
        /// 不绘制
        /// </summary>
        None = 0,

        /// <summary>
        /// 重新载入数据并绘制整个图表（主控端与首个同步包共用此位）
        /// </summary>
        BuildView = 1,
        DrawUnSynchChart = BuildView,
        InitData = BuildView,

        /// <summary>
        /// 时间范围变动：按同步状态重画图表
        /// </summary>
        DrawCross = 2,

        /// <summary>
        /// 只重画用户绘制的图形
        /// </summary>
        DrawGraphics = 4,
        DrawSynchChart = DrawGraphics,
        UserPaint = DrawGraphics,

        /// <summary>
        /// 指标变动
        /// </summary>
        DrawIndex = 8,

        /// <summary>
        /// 快照变动
        /// </summary>
        DrawSnapshot = 16,

        /// <summary>
        /// 图表内部：更新K线后重画
        /// </summary>
        UpdateKLine = 32,

        /// <summary>
        /// 图表内部：移动或缩放后重画
        /// </summary>
        DrawOtherKLine = 64,

        /// <summary>
        /// 图表内部：重画分时图
        /// </summary>
        Redraw = 128,

        /// <summary>
        /// 全部重画（含重新载入数据）
        /// </summary>
        All = BuildView | DrawCross | DrawGraphics | DrawIndex | DrawSnapshot
    }
}
