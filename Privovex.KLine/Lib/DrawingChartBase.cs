/*
 * Holds the state and steps shared by the chart types: the canvas, coordinate frame, cross line
 * and queue they draw with, a request for earlier data raised as an event, and the placement of
 * user-drawn graphics from data positions. Subclasses supply ConvertIndexToPoint.
 * DrawUserPaintedGraphics uses it to turn each graphic's stored positions back into canvas points
 * when the chart redraws.
 */
using System;
using System.Windows;
using Privovex.KLine.Utilities;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// K线图与分时图共用的部分
    /// </summary>
    public abstract class DrawingChartBase
    {
        /// <summary>
        /// 十字线的三个坐标文字：左侧、右侧、底部
        /// </summary>
        protected Tuple<GraphicsText, GraphicsText, GraphicsText> crossText;

        /// <summary>
        /// 需求额外数据事件
        /// </summary>
        public event EventHandler<GenericEventArgs<RequestDrawingData>> RerequestAddtionalDataHandler;

        public DrawingCanvas CurrentDrawingCanvas { get; set; }

        public DrawingCoordinates CurrentDrawingCoordinates { get; set; }

        public DrawingType CurrentDrawingType { get; set; }

        public CrossLine CurrentCrossLine { get; set; }

        public DrawingOperationQueue DrawingOperationQueue { get; set; }

        /// <summary>
        /// 数据位置到画布坐标的转换
        /// </summary>
        protected abstract Point ConvertIndexToPoint(PointToIndex indexValue);

        /// <summary>
        /// 请求当前数据之前的数据（周期、数量、位置由宿主填写）
        /// </summary>
        protected void OnRerequestDataHandler()
        {
            // Copying the handler first means a subscriber removed after the null check cannot
            // lead to a call through null.
            var handler = RerequestAddtionalDataHandler;
            var state = CurrentDrawingCanvas.SynchronizationState;
            // Nothing is raised without a listener or before the canvas has a
            // SynchronizationState, since the code and start time come from that state.
            if (handler == null || state == null)
            {
                return;
            }

            var data = new RequestDrawingData
            {
                DrawingType = CurrentDrawingType,
                Code = state.Code,
                FirstItemDateTime = state.StartDateTime
            };
            handler(this, new GenericEventArgs<RequestDrawingData>(data));
        }

        /// <summary>
        /// 按数据位置重新定位用户画的图形并加入画布；没有终点位置的图形（如文字）只平移
        /// </summary>
        protected void DrawUserPaintedGraphics(SynchronizationStateBase state)
        {
            if (state.DrawnGraphicsList == null)
            {
                // 反序列化得到的状态还没有建立图形
                state.InitGraphicsList();
            }

            foreach (var graphics in state.DrawnGraphicsList.Values)
            {
                // Graphics without a start position cannot be placed, so they are neither moved
                // nor added to the canvas.
                if (graphics.StartIndex == null)
                {
                    continue;
                }

                var start = ConvertIndexToPoint(graphics.StartIndex);
                if (graphics.EndIndex == null)
                {
                    // Shifting by the difference keeps the shape; for example, Start (50,60)
                    // mapped to (70,40) gives Move(20,-20).
                    graphics.Move(start.X - graphics.Start.X, start.Y - graphics.Start.Y);
                }
                else
                {
                    graphics.Start = start;
                    graphics.End = ConvertIndexToPoint(graphics.EndIndex);
                }

                graphics.CurrentGraphicsType = GraphicsType.UserPaint;
                // The check keeps a repeated redraw from adding the same graphic twice.
                if (!CurrentDrawingCanvas.GraphicsList.Contains(graphics))
                {
                    CurrentDrawingCanvas.GraphicsList.Add(graphics);
                }
            }
        }
    }
}
