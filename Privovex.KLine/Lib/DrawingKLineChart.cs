/*
 * Draws a candlestick chart on a DrawingCanvas in three stacked panes: price candles with moving
 * averages, volume bars, and an indicator pane for MACD, KDJ or BOLL. All loaded bars sit in
 * WholeKLines, oldest first. RightBoundary, a 1-based position of the rightmost visible bar, and
 * CanvasKLineCount, the number of bars that fit in 300 canvas units at CurrentColumnWidth,
 * together pick the visible window. GetDrawingKLine copies that window out, and DrawChart scales
 * and paints it. Queued requests reach OperateCanvas, which runs them on the UI thread: drawing,
 * merging older or realtime bars through UpdataKLine, dragging and zooming. After most operations
 * the canvas's SynchronizationState, a KLineState, is rewritten and sent, so charts that follow a
 * controlling chart can copy its screen range and width rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Privovex.KLine.Utilities;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.GlobalDefines;
using Privovex.Utilities.Common;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// Members such as CurrentCrossLine, crossText, CurrentDrawingCanvas, CurrentDrawingCoordinates
    /// and DrawingOperationQueue are not declared in this class and come through DrawingChartBase.
    /// The plot area is fixed in canvas units: x runs from 17 to 317, the price pane covers y 14 to
    /// 127, the volume pane 143 to 188 and the indicator pane 198 to 243.
    /// </summary>
    public class DrawingKLineChart : DrawingChartBase, IDrawing
    {
        /// <summary>
        /// Each chart keeps its own width and the margin below, so zooming one chart leaves the
        /// others as they are.
        /// </summary>
        public float CurrentColumnWidth = 3;

        /// <summary>
        /// This gap is taken out of each column. A candle body's half-width is max(width - margin,
        /// 0) / 2, so a width of 2.75 gives 1.125. Volume bars are inset by half the margin on the
        /// left and lose the other half on the right.
        /// </summary>
        public float CurrentColumnMargin = 0.5f;

        /// <summary>
        /// The lowest y of the price plot. The minimum visible price maps here, and
        /// ConvertPointToIndex and ConvertIndexToPoint use it as their zero point.
        /// </summary>
        private readonly int kLineValidChartBottom;

        /// <summary>
        /// The highest y of the price plot. The maximum visible price maps here, since canvas y
        /// grows downward.
        /// </summary>
        private readonly int kLineValidChartTop;

        // 设置忽略设置颜色的标题列表
        private readonly List<int> ignoreList = new List<int> { 0, 4 };

        // 设置行情详细数据的内容列表
        private readonly List<string> markTextList = new List<string> { "时间", "开盘价", "最高价", "最低价", "收盘价" };

        /// <summary>
        /// Backing field for CurrentAverageLines. It is keyed by moving-average period, and each
        /// list holds one value per visible bar.
        /// </summary>
        private Dictionary<int, List<float>> currentAverageLines;

        /// <summary>
        /// The zoom rank, held between 1 and 25 by UpdateRank and ScaleRank. CalculateColumnWidth
        /// turns it into a column width, and ZoomGraphics copies it into KLineState.WidthRank.
        /// </summary>
        private int currentRank;

        /// <summary>
        /// Maps each title in markTextList to the value texts drawn beside it. This lets
        /// ChangeSideMarketDetail rewrite the texts in place. DrawSideMarketDetailData rebuilds the
        /// map each time it runs.
        /// </summary>
        private Dictionary<string, List<GraphicsText>> sideMarketDetailText;

        /// <summary>
        /// Sets the fixed pane geometry. It also wires the operation queue to OperateCanvas, so
        /// every queued request is handled by that method.
        /// </summary>
        public DrawingKLineChart(DrawingCanvas canvas)
        {
            CurrentDrawingType = DrawingType.Chart;
            ChartBottom = 133;
            WholeKLines = new List<KLineInfo>();

            // The volume and indicator pane limits (143/188 and 198/243) are literals throughout
            // the class. Only the price pane limits are kept in fields.
            kLineValidChartTop = 14;
            kLineValidChartBottom = 127;

            CurrentDrawingCanvas = canvas;
            CurrentDrawingCoordinates = new DrawingCoordinates();

            RealtimeDataList = new List<object>();

            // 初始化绘图操作队列
            DrawingOperationQueue = new DrawingOperationQueue(OperateCanvas);
        }

        /// <summary>
        /// Holds the candles from the last DrawKLineAndAverageLine in screen order, with slot 0 as
        /// the leftmost. It stays null until the first draw with data. Keyboard moves and crosshair
        /// redraws read CrossCenterPoint from it.
        /// </summary>
        private List<GraphicsKLine> CurrentGraphicsKLineList { get; set; }

        /// <summary>
        /// Created lazily, so the getter never returns null. DrawKLineAndAverageLine clears and
        /// refills it, and DrawKLineMarkText reads it.
        /// </summary>
        private Dictionary<int, List<float>> CurrentAverageLines
        {
            get { return currentAverageLines ?? (currentAverageLines = new Dictionary<int, List<float>>()); }
        }

        /// <summary>
        /// Set only when the indicator is BOLL. DrawKLineMarkText reads its bands for the
        /// MID/UPPER/LOWER labels.
        /// </summary>
        private KLineIndexBoll CurrentKLineIndexBoll { get; set; }

        /// <summary>
        /// A 1-based count of the rightmost visible bar. UpdateRightBoundary keeps it between
        /// CanvasKLineCount and WholeKLines.Count. With 500 bars and 109 visible, a boundary of 500
        /// shows zero-based bars 391 to 499.
        /// </summary>
        private int RightBoundary { get; set; }

        /// <summary>
        /// The highest MaxPrice in the visible window, set by CalculateMaxMinValue. It is drawn at
        /// y 14.
        /// </summary>
        private float MaxStockValue { get; set; }

        /// <summary>
        /// The lowest MinPrice in the visible window. It is drawn at y 127.
        /// </summary>
        private float MinStockValue { get; set; }

        /// <summary>
        /// The largest visible volume. Volume bars scale it to the full 45-unit height of the
        /// volume pane.
        /// </summary>
        private float MaxVolume { get; set; }

        /// <summary>
        /// Taken from the MACD or KDJ drawing. ConvertPointToIndex maps y 198 to this value.
        /// </summary>
        private float MaxIndexScale { get; set; }

        /// <summary>
        /// ConvertPointToIndex maps y 243 in the indicator pane to this value.
        /// </summary>
        private float MinIndexScale { get; set; }

        /// <summary>
        /// All loaded bars, oldest first. UpdataKLine replaces the list with a new instance instead
        /// of changing it in place.
        /// </summary>
        private List<KLineInfo> WholeKLines { get; set; }

        /// <summary>
        /// Read from KLineState.Index on each full DrawChart. It decides whether moving averages or
        /// BOLL bands are drawn, and which indicator fills the bottom pane.
        /// </summary>
        private IndexType CurrentIndexType { get; set; }

        /// <summary>
        /// The last pane the cursor was inside. GetEdgePoint uses it to pin a cursor that has left
        /// the plot to the nearest edge of that pane.
        /// </summary>
        private KLineCoordinateType PreviousCoordinateArea { get; set; }

        /// <summary>
        /// 主画布底部距离父元素底部的距离（底部排序的顺序分别是：主图、成交量、指标）
        /// </summary>
        public double ChartBottom { get; set; }

        /// <summary>
        /// 获取或设置实时数据列表。
        /// </summary>
        public List<object> RealtimeDataList { get; set; }

        /// <summary>
        /// The number of visible bars, computed by CalculateKLineCount. It is zero when no data is
        /// loaded.
        /// </summary>
        private int CanvasKLineCount { get; set; }

        #region 操作Canvas相关的方法(OperateCanvas)

        /// <summary>
        /// 操作Canvas:1、绘制图形、2、拖拽K线图、3、缩放K线图。
        /// </summary>
        /// <param name="operationState"></param>
        private void OperateCanvas(OperateCanvasState operationState)
        {
            // 1、先判断绘图类型是否为Chart，如果不是Chart，则返回不执行任何操作
            if (operationState.DrawingType != DrawingType.Chart)
            {
                // Requests for other drawing types are ignored.
                return;
            }

            // 2、切换到UI线程执行相关代码
            CurrentDrawingCanvas.Dispatcher.Invoke(new Action(() =>
                {
                    // Any exception here is logged and swallowed, so one failed operation does not
                    // propagate out of Dispatcher.Invoke.
                    try
                    {
                        var kLineState = operationState.KLineState;
                        switch (operationState.Operation)
                        {
                            // A full redraw. If the request asks for it, the canvas's current
                            // state is then sent with each requested change marked as not forced.
                            case DrawingOperation.DrawChart:

                                // 1、直接调用DrawChart函数进行绘制
                                DrawChart(operationState.GraphicsOperation, operationState.KLineState);

                                // 2、同步数据
                                if (operationState.NeedSendSynchronousData)
                                {
                                    // The canvas state is reused rather than the request's state,
                                    // so followers get the screen indices DrawChart just stored.
                                    var message = CurrentDrawingCanvas.SynchronizationState;
                                    foreach (var mode in operationState.KLineState.Changes)
                                    {
                                        message.UpdateChanges(mode, false);
                                    }

                                    CurrentDrawingCanvas.SendSynchronousData(message);
                                }

                                break;
                            // Older bars are merged in front. The state is published only when
                            // WholeKLines actually grew, and then with AddPreviousItems forced.
                            case DrawingOperation.AddItems:

                                var canvasState = UpdataKLine(kLineState, DataPosition.Left, out var count);

                                if (count != 0)
                                {
                                    CurrentDrawingCanvas.SynchronizationState = canvasState;

                                    // 强制刷新
                                    canvasState.UpdateChanges(ChartChangeMode.AddPreviousItems, true);
                                    CurrentDrawingCanvas.SendSynchronousData(canvasState);
                                }

                                break;
                            // A follower merges the bars straight onto the right end. The
                            // controlling chart draws realtime data through DrawRealtimeData.
                            case DrawingOperation.AddSnapshotItems:

                                if (kLineState.IsSynchronous)
                                {
                                    UpdataKLine(kLineState, DataPosition.Right, out var snapshotCount);
                                }
                                else
                                {
                                    var realtimeData = operationState.RealtimeKLineData;

                                    // 鼠标被捕获时先缓存实时数据，否则直接绘制
                                    if (CurrentDrawingCanvas.HasCapturedMouse)
                                    {
                                        RealtimeDataList.Add(realtimeData);
                                    }
                                    else
                                    {
                                        DrawRealtimeData(realtimeData);
                                    }
                                }

                                break;
                            // The span goes to MoveGraphics, which counts one bar for every 0.5
                            // units.
                            case DrawingOperation.Move:

                                // 1、进行偏移
                                MoveGraphics(operationState.MoveSpan);

                                break;
                            // ScaleMode.Default is ignored by ZoomGraphics.
                            case DrawingOperation.Zoom:

                                // 1、进行图形的重新绘制
                                ZoomGraphics(operationState.ScaleMode);

                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Log4NetLogger.GetInstance.Logger.Error("绘制图形时，出现错误：" + e.Message);
                    }
                }));
        }

        #endregion

        #region 重载接口的方法

        /// <summary>
        /// 初始化K线数据
        /// </summary>
        public void InitData()
        {
            // Only the data is cleared. RightBoundary, the rank and the width keep their old
            // values until the next UpdataKLine recomputes them.
            WholeKLines.Clear();
        }

        /// <summary>
        /// 初始化画布
        /// </summary>
        /// <param name="state"></param>
        public void InitCanvas(SynchronizationStateBase state)
        {
            // 1、清除画布上的任何内容
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.All);

            // 2、绘制默认坐标系
            CurrentDrawingCoordinates.DrawKLineCoordinate(CurrentDrawingCanvas);
            // The three pane frames are drawn in the same order as in DrawChart.
            CurrentDrawingCoordinates.DrawVolumeCoordinate(CurrentDrawingCanvas);
            CurrentDrawingCoordinates.DrawIndexCoordinate(CurrentDrawingCanvas);

            // 3、更新X轴和Y轴坐标
            ChangeXText();
            // With no data, the axis texts use whatever extremes are still stored.
            ChangeYText();

            // Forces the canvas to repaint after the graphics list changed.
            CurrentDrawingCanvas.RefreshClip();
        }

        /// <summary>
        /// 获取快照数据。
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        /// <remarks>如果存在数据且存在一种快照K线数据，就返回第一条数据的时间戳，否则返回0</remarks>
        public long GetSnapshotData(long timestamp)
        {
            // Walks back from the newest bar to the last one whose timestamp is at or before the
            // given timestamp. It counts the bars strictly newer than that one, and returns the
            // newest bar's timestamp only when there are at least two of them. With timestamps 10,
            // 20, 30, 40, asking for 20 gives a count of 2 and returns 40. Asking for 30 gives a
            // count of 1 and returns 0. An empty list also returns 0.
            var total = WholeKLines.Count;
            var index = total - 1;

            for (; index >= 0; index--)
            {
                if (GetKLineInfoByIndex(index).Timestamp <= timestamp)
                {
                    break;
                }
            }

            var count = total - 1 - index;
            return count < 2 ? 0 : GetKLineInfoByIndex(total - 1).Timestamp;
        }

        /// <summary>
        /// There are two paths. DrawSynchChart repaints only the user-drawn graphics. Every other
        /// operation wipes the canvas, redraws the frames and repaints the visible window. Either
        /// way, the state ends up as the canvas's SynchronizationState.
        /// </summary>
        public void DrawChart(OperateGraphicsType operation, object state, bool isNeedCalculateRank = true)
        {
            // A state that is not a KLineState is dropped without touching the canvas or its
            // stored state.
            if (!(state is KLineState))
            {
                return;
            }

            var kLineState = (KLineState)state;

            try
            {
                // 同步K先画图
                if (operation == OperateGraphicsType.DrawSynchChart)
                {
                    // Only user-painted graphics are deleted here, so the candles, axes and
                    // crosshair stay as they are.
                    HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.UserPaint);
                    DrawUserPaintedGraphics(kLineState);
                }
                else
                {
                    // 1、删除画布上的所有图形（包括坐标系，下面重画）
                    HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.All);

                    // 2、绘制K线图坐标系
                    CurrentDrawingCoordinates.DrawKLineCoordinate(CurrentDrawingCanvas);
                    CurrentDrawingCoordinates.DrawVolumeCoordinate(CurrentDrawingCanvas);
                    CurrentDrawingCoordinates.DrawIndexCoordinate(CurrentDrawingCanvas);

                    // The index type is refreshed before drawing, because both the candle pass and
                    // the indicator pass branch on it.
                    CurrentIndexType = (IndexType)kLineState.Index;

                    // A local full draw throws away the old data, loads the state's bars as the
                    // whole series, and resets the rank to 7 and the view to the newest bars.
                    if (operation.HasFlag(OperateGraphicsType.DrawUnSynchChart))
                    {
                        // 本地K线画图
                        InitData();

                        kLineState = UpdataKLine(kLineState, DataPosition.Current, out int count);
                    }
                    else if (kLineState.IsSynchronous)
                    {
                        // 同步K线更新画布状态
                        UpdateCanvasState(kLineState);
                    }

                    // The order matters. CalculateMaxMinValue must run before the axis texts and
                    // candles that read the extremes. DrawKLineAndAverageLine fills
                    // CurrentGraphicsKLineList and CurrentAverageLines for the crosshair and the
                    // mark text. DrawIndex sets the BOLL bands and index scale before
                    // DrawKLineMarkText and later crosshair moves read them.
                    if (WholeKLines.Count != 0)
                    {
                        // 4、绘制需要表示的K线图
                        var actualDrawingKLine = GetDrawingKLine(kLineState.Cycle);
                        CalculateMaxMinValue(actualDrawingKLine);

                        // 5、更新X轴和Y轴坐标
                        ChangeXText();
                        ChangeYText();

                        // 6、绘制K线图形
                        DrawKLineAndAverageLine(actualDrawingKLine);
                        DrawUserPaintedGraphics(kLineState);

                        // 7、绘制均量线和指标
                        DrawVolume(actualDrawingKLine);
                        DrawIndex(actualDrawingKLine);

                        // 8、绘制十字线
                        DrawCrossLine();

                        // 9、绘制详细行情K线数据
                        DrawKLineMarkText(kLineState, CurrentCrossLine == null ? 0 : CurrentCrossLine.Index);
                    }

                    // This is an exact comparison, unlike the HasFlag test above, so combined
                    // flags do not cancel the canvas's current operation.
                    if (operation == OperateGraphicsType.DrawUnSynchChart)
                    {
                        CurrentDrawingCanvas.CancelCurrentOperation();
                    }
                }

                // 9、强制重绘
                CurrentDrawingCanvas.RefreshClip();
            }
            catch (Exception e)
            {
                Log4NetLogger.GetInstance.Logger.Error("绘制K线时发生错误：" + e.Message);
            }

            // The state is stored even when drawing threw, so the indices written by UpdataKLine
            // or SetCanvasPosition are kept.
            CurrentDrawingCanvas.SynchronizationState = kLineState;
        }

        public void DrawRealtimeData(object realtimeData)
        {
            // 1、判断当前是否存在K线（仅更新当前K线的相关数据）
            if (!(realtimeData is RealtimeKLineInfo rt))
            {
                return;
            }

            RealtimeKLineData nowData = rt.KLineData;
            KLineInfo klineData;

            try
            {
                // The realtime fields are copied into a KLineInfo. If this conversion throws, the
                // update is logged and dropped.
                klineData = new KLineInfo
                {
                    OpeningPrice = nowData.Open,
                    LastPrice = nowData.Close,
                    MaxPrice = nowData.High,
                    MinPrice = nowData.Low,
                    LastClosedPrice = nowData.LastClose,
                    Timestamp = nowData.QuoteTime,
                    Turnover = nowData.Turnover,
                    Volume = nowData.Volume
                };
            }
            catch (Exception e)
            {
                Log4NetLogger.GetInstance.Logger.Error("实时K线数据的时间格式转换失败。" + e.Message);
                return;
            }
            

            // 2、更新WholeKLines的数据
            var canvasState = (KLineState)CurrentDrawingCanvas.SynchronizationState;
            // The incoming bar replaces the state's KLines and is merged at the right end. The
            // returned count is how much WholeKLines grew.
            canvasState.KLines = new List<KLineInfo> { klineData };
            canvasState = UpdataKLine(canvasState, DataPosition.Right, out var count);

            // 3、重绘K线图和指标赋值	
            if (count > 0)
            {
                // A follower redraws only if its screen ended at the old last bar, meaning it was
                // showing the newest data before the new bars came in.
                if (canvasState.IsSynchronous)
                {
                    if (canvasState.ScreenLastIndex == WholeKLines.Count - count)
                    {
                        DrawChart(OperateGraphicsType.UpdateKLine, canvasState);
                    }
                }
                else
                {
                    // 强制刷新
                    canvasState.UpdateChanges(ChartChangeMode.UpdateRealtimeKLine, true);
                    CurrentDrawingCanvas.SynchronizationState = canvasState;
                    CurrentDrawingCanvas.SendSynchronousData(canvasState);
                    
                    // 如果新添数据后的右坐标加上snapshotCount的个数大于总个数，说明
                    // 当前K线图是在最后一幅K线图上，那么新添数据后，需要移动K线图。
                    if (RightBoundary >= WholeKLines.Count - count)
                    {
                        // A span of -0.5 becomes moveNum -1 in MoveGraphics, which pushes
                        // RightBoundary one bar to the right so the new bar comes into view.
                        DrawingOperationQueue.AddOperation(new OperateCanvasState
                        {
                            DrawingType = DrawingType.Chart,
                            Operation = DrawingOperation.Move,
                            MoveSpan = -0.5
                        });
                    }
                }
            }
            else
            {
                // When no bar was added, the latest bar's values may still have changed, so the
                // chart is redrawn as it is.
                DrawChart(OperateGraphicsType.DrawOtherKLine, canvasState);
            }
        }

        /// <summary>
        /// 绘制十字线
        /// </summary>
        /// <param name="p"></param>
        /// <param name="needRefresh">添加对参数needRefresh的支持</param>
        public void DrawCrossLine(Point p, bool needRefresh = false)
        {
            // Nothing is drawn until bars are loaded.
            if (WholeKLines.Count == 0)
            {
                return;
            }

            // 1、不在范围内
            if (!GetNearestElementPoint(p, out var drawPoint, true))
            {
                return;
            }

            p = drawPoint;

            // The two lines are built once per crosshair and span the whole plot. They are tagged
            // Cross so ClearCrossLine can delete them. Later moves shift them instead of
            // rebuilding them.
            if (CurrentCrossLine == null)
            {
                // 2、绘制十字线
                CurrentCrossLine = new CrossLine();
                var horizontalLine = new GraphicsLine(
                    new Point(17, p.Y),
                    new Point(317, p.Y),
                    1,
                    DrawingDefines.CrossLineColor,
                    CurrentDrawingCanvas.ActualScale)
                { CurrentGraphicsType = GraphicsType.Cross };

                var verticalLine = new GraphicsLine(
                    new Point(p.X, 8),
                    new Point(p.X, 243),
                    1,
                    DrawingDefines.CrossLineColor,
                    CurrentDrawingCanvas.ActualScale)
                { CurrentGraphicsType = GraphicsType.Cross };

                CurrentCrossLine.HorizontalLine = horizontalLine;
                CurrentCrossLine.VerticalLine = verticalLine;
                CurrentCrossLine.CenterPoint = p;

                CurrentDrawingCanvas.GraphicsList.Add(horizontalLine);
                CurrentDrawingCanvas.GraphicsList.Add(verticalLine);
            }

            // 3、显示Y轴文字
            PreviousCoordinateArea = GetCoordinateAreaType(p);
            var pointIndex = ConvertPointToIndex(p, PreviousCoordinateArea, true);
            string yText = CommonFuntions.GetScientificNotationData(pointIndex.YPriceValue);

            // 4、显示X轴文字
            int index = pointIndex.XIndex;
            // XIndex is 1-based, which is why the timestamp lookup subtracts one.
            CurrentCrossLine.Index = index;
            string xText = Time.GetTimeString(GetKLineInfoByIndex(index - 1).Timestamp);

            // 5、绘制X，Y轴坐标上的文字
            GraphicsText graphicsTextLeft, graphicsTextRight, graphicsTextCenter;
            // The three labels are created once and reused, with only their text changed, until
            // ClearCrossLine sets crossText back to null.
            if (crossText == null)
            {
                // The left y label is right-aligned against the axis at 17, and the right one is
                // left-aligned at 317. Both start 3 units above the horizontal line.
                graphicsTextLeft = new GraphicsText(yText, 1, p.Y - 3, 16, p.Y + 10 - 6, DrawingDefines.TextFontForeground, 4.3, CurrentDrawingCanvas.TextFontFamilyName, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Cross };
                graphicsTextLeft.AlignToRight(17);
                graphicsTextRight = new GraphicsText(yText, 319, p.Y - 3, 329, p.Y + 10 - 6, DrawingDefines.TextFontForeground, 4.3, CurrentDrawingCanvas.TextFontFamilyName, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Cross };
                graphicsTextRight.AlignToLeft(317);

                // The time label sits just below the plot bottom at 243 and is centred on the
                // vertical line.
                const double graphicsTextTop = 244;
                const double graphicsTextBottom = graphicsTextTop + 10;

                graphicsTextCenter = new GraphicsText(
                    xText,
                    p.X,
                    graphicsTextTop,
                    p.X + 10,
                    graphicsTextBottom,
                    DrawingDefines.TextFontForeground,
                    4.3,
                    CurrentDrawingCanvas.TextFontFamilyName,
                    FontStyles.Normal,
                    FontWeights.Normal,
                    FontStretches.Normal,
                    CurrentDrawingCanvas.ActualScale)
                { CurrentGraphicsType = GraphicsType.Cross };
                graphicsTextCenter.AlignToHorizontalCenter(p.X, 0, true);

                crossText = new Tuple<GraphicsText, GraphicsText, GraphicsText>(graphicsTextLeft, graphicsTextRight, graphicsTextCenter);
            }
            else
            {
                crossText.Item1.Text = yText;
                crossText.Item2.Text = yText;
                crossText.Item3.Text = xText;

                graphicsTextLeft = crossText.Item1;
                graphicsTextRight = crossText.Item2;
                graphicsTextCenter = crossText.Item3;
            }

            CurrentDrawingCanvas.GraphicsList.Add(graphicsTextLeft);
            CurrentDrawingCanvas.GraphicsList.Add(graphicsTextRight);
            CurrentDrawingCanvas.GraphicsList.Add(graphicsTextCenter);

            // 6、绘制详细行情K线数据
            DrawKLineMarkText((KLineState)CurrentDrawingCanvas.SynchronizationState, index);

            // The side panel is rebuilt at the crosshair's centre point.
            DrawSideMarketDetailData();

            // 7、强制刷新
            if (needRefresh)
            {
                CurrentDrawingCanvas.RefreshClip();
            }
        }

        /// <summary>
        /// 移动十字线
        /// </summary>
        /// <param name="p"></param>
        public void MoveCrossLine(Point p)
        {
            // This only moves an existing crosshair. DrawCrossLine(Point) has to create it first.
            if (CurrentCrossLine == null)
            {
                return;
            }

            // Inside a pane, the pane is recorded. Outside, a cursor that was inside a pane is
            // pinned to that pane's edge. A cursor that has never entered a pane is ignored.
            if (IsInValidRegion(p))
            {
                PreviousCoordinateArea = GetCoordinateAreaType(p);
            }
            else
            {
                if (PreviousCoordinateArea != KLineCoordinateType.None)
                {
                    p = GetEdgePoint(p);
                }
                else
                {
                    return;
                }
            }

            // 1、不在范围内
            if (!GetNearestElementPoint(p, out var drawPoint, true))
            {
                return;
            }

            p = drawPoint;

            // 6、设置十字线位置（设置偏移量）
            if (CurrentCrossLine != null)
            {
                CurrentCrossLine.HorizontalLine.Move(0, p.Y - CurrentCrossLine.HorizontalLine.Start.Y);
                CurrentCrossLine.HorizontalLine.Move(0, p.Y - CurrentCrossLine.HorizontalLine.End.Y);
                CurrentCrossLine.VerticalLine.Move(p.X - CurrentCrossLine.VerticalLine.Start.X, 0);
                CurrentCrossLine.VerticalLine.Move(p.X - CurrentCrossLine.VerticalLine.End.X, 0);
                CurrentCrossLine.CenterPoint = p;
            }

            // The pane is taken from the snapped point, which may differ from the raw cursor after
            // GetEdgePoint.
            var pointIndex = ConvertPointToIndex(p, GetCoordinateAreaType(p), true);
            string yText = CommonFuntions.GetScientificNotationData(pointIndex.YPriceValue);

            int index = pointIndex.XIndex;
            CurrentCrossLine.Index = index;

            string xText = Time.GetTimeString(GetKLineInfoByIndex(index - 1).Timestamp);

            // 5、绘制X，Y轴坐标上的文字
            crossText.Item1.Text = yText;
            crossText.Item2.Text = yText;
            crossText.Item3.Text = xText;

            // The y labels are shifted so their top stays 3 units above the line, the same offset
            // used when they were created.
            crossText.Item1.Move(0, p.Y - crossText.Item1.Top - 3);
            crossText.Item2.Move(0, p.Y - crossText.Item2.Top - 3);

            // 移动完之后进行对齐
            crossText.Item1.AlignToRight(17);
            crossText.Item2.AlignToLeft(317);
            crossText.Item3.AlignToHorizontalCenter(p.X, 0, true);

            // 7、绘制详细行情K线数据
            DrawKLineMarkText((KLineState)CurrentDrawingCanvas.SynchronizationState, index);

            // The side panel texts are updated in place rather than rebuilt.
            ChangeSideMarketDetail(p);
        }

        /// <summary>
        /// 按方向键移动十字线位置。
        /// </summary>
        /// <param name="steps">移动步数</param>
        /// <param name="mousePoint">鼠标指针位置</param>
        /// <param name="isAllowedOperateChart">是否允许操作K线拖拽</param>
        public void MoveCrossLineByKeyboard(int steps, Point mousePoint, bool isAllowedOperateChart)
        {
            // Keyboard moves need candles from at least one draw.
            if (CurrentGraphicsKLineList == null)
            {
                return;
            }

            // 1、获取当前十字线的索引
            int index;
            if (CurrentCrossLine == null)
            {
                // Without a crosshair, the start position comes from the mouse pointer.
                var pointIndex = ConvertPointToIndex(mousePoint, GetCoordinateAreaType(mousePoint), true);
                index = pointIndex.XIndex;
            }
            else
            {
                index = CurrentCrossLine.Index;
            }

            // 2、将索引转换为基于当前页面索引
            int currentIndex = (CanvasKLineCount - (RightBoundary - index)) - 1;
            if (currentIndex > CurrentGraphicsKLineList.Count - 1)
            {
                currentIndex = CurrentGraphicsKLineList.Count - 1;
            }
            else if (currentIndex < 0)
            {
                currentIndex = 0;
            }

            int movedIndex = currentIndex + steps;
            // When the target leaves the screen, the target index is stored and flagged. The
            // DrawCrossLine() run inside the next redraw then places the crosshair on that bar.
            if (movedIndex < 0 || movedIndex > CurrentGraphicsKLineList.Count - 1)
            {
                // 3、需要拖动K线图
                if (CurrentCrossLine == null)
                {
                    CurrentCrossLine = new CrossLine();
                }

                CurrentCrossLine.NewIndex = index + steps;
                CurrentCrossLine.NeedRedrawByIndex = true;

                // A span of -0.5 per step moves one bar per step. A positive step scrolls toward
                // newer bars, and a negative step toward older ones.
                if (isAllowedOperateChart)
                {
                    DrawingOperationQueue.AddOperation(new OperateCanvasState
                    {
                        DrawingType = DrawingType.Chart,
                        Operation = DrawingOperation.Move,
                        MoveSpan = -0.5 * steps
                    });
                }
            }
            else
            {
                // 4、不需要拖动K线图
                if (CurrentCrossLine == null)
                {
                    // Within the screen, the crosshair jumps straight to the target candle's
                    // centre.
                    DrawCrossLine(CurrentGraphicsKLineList[movedIndex].CrossCenterPoint, true);
                }
                else
                {
                    MoveCrossLine(CurrentGraphicsKLineList[movedIndex].CrossCenterPoint);
                }
            }
        }

        /// <summary>
        /// 清除十字线
        /// </summary>
        public void ClearCrossLine()
        {
            // Both are reset, so the next DrawCrossLine(Point) builds new lines and labels instead
            // of reusing deleted ones.
            CurrentCrossLine = null;
            crossText = null;
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.Cross);
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.SideMarketDetailData);

            // 1、绘制详细行情K线数据
            DrawKLineMarkText((KLineState)CurrentDrawingCanvas.SynchronizationState, 0);

            // 2、强制刷新
            CurrentDrawingCanvas.RefreshClip();
        }

        /// <summary>
        /// 拖拽K线图
        /// </summary>
        /// <param name="span"></param>
        public void MoveGraphics(double span)
        {
            // 验证是否满足请求数据的条件
            if (span > 0 && RightBoundary - CanvasKLineCount < 100)
            {
                // A positive span shows older bars. When fewer than 100 bars are left before the
                // screen's first bar, more history is requested.
                OnRerequestDataHandler();
            }

            // 验证数据可以移动
            bool isMove = ((span > 0) && (RightBoundary > CanvasKLineCount)) || ((span < 0) && (RightBoundary < WholeKLines.Count));
            if (isMove)
            {
                int moveNum = 0;
                if (span > 0)
                {
                    // The span is counted in steps of 0.5, rounded away from zero. A span of 1.2
                    // gives ceil(2.4) = 3 bars older, and a span of -0.7 gives floor(-1.4) = -2,
                    // which is 2 bars newer.
                    moveNum = (int)Math.Ceiling(span / 0.5);
                }

                if (span < 0)
                {
                    moveNum = (int)Math.Floor(span / 0.5);
                }

                // The raw result may overshoot. UpdateRightBoundary clamps it to between
                // CanvasKLineCount and WholeKLines.Count.
                RightBoundary = RightBoundary - moveNum;
                UpdateRightBoundary(RightBoundary);

                var canvasState = (KLineState)CurrentDrawingCanvas.SynchronizationState;
                // The new first and last indices and their timestamps are written into the canvas
                // state before drawing, so that DrawChart stores and sends them.
                canvasState = SetCanvasPosition(canvasState);

                // 右边界移动后，绘制K线图形
                DrawChart(OperateGraphicsType.UpdateKLine, canvasState, false);

                // 画布同步状态
                canvasState.UpdateChanges(ChartChangeMode.ChangeByMove, true);
                CurrentDrawingCanvas.SendSynchronousData(canvasState);
            }
        }

        /// <summary>
        /// 图形的缩放将会影响：
        /// （1）七行K线数据
        /// （2）X轴坐标的日期
        /// （3）Index指标图形
        /// （4）均量线
        /// 所以在缩放的时候需要重新进行整个图形的绘制
        /// </summary>
        /// <param name="mode"></param>
        public void ZoomGraphics(ScaleMode mode)
        {
            // Default would reset the rank, but this path ignores it.
            if (mode == ScaleMode.Default)
            {
                return;
            }

            if (WholeKLines == null)
            {
                return;
            }

            // ScaleRank returns false when the new rank hit a limit and was clamped. In that case
            // nothing is recomputed or redrawn.
            if (ScaleRank(mode))
            {
                // 1、计算K线图的一根K线宽度
                CalculateColumnWidth();

                // 2、计算当前画布上可展现的所有K线个数
                CalculateKLineCount();

                // 3、校正当前画布上的右边坐标索引值
                UpdateRightBoundary(RightBoundary);

                var kLineState = (KLineState)CurrentDrawingCanvas.SynchronizationState;
                kLineState = SetCanvasPosition(kLineState);

                // Zooming out can leave fewer than 100 hidden older bars, so more history is
                // requested, the same as in MoveGraphics.
                if (RightBoundary - CanvasKLineCount < 100)
                {
                    OnRerequestDataHandler();
                }

                // The rank is sent so followers can size their columns the same way.
                kLineState.WidthRank = currentRank;
                kLineState.UpdateChanges(ChartChangeMode.ChangeByScale, true);

                // 画布同步状态
                CurrentDrawingCanvas.SendSynchronousData(kLineState);
                // The state is published before the local redraw.
                DrawChart(OperateGraphicsType.DrawOtherKLine, kLineState, false);
            }
        }

        /// <summary>
        /// 判断鼠标是否在K线图、指标图上且其内部（不包括X和Y轴）
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsInValidRegion(Point point)
        {
            // True only for points inside one of the three pane bands and within x 17 to 317. The
            // gaps between panes, and the axes, do not count.
            bool isValid =
                (
                    ((point.Y >= kLineValidChartTop) && (point.Y <= kLineValidChartBottom))
                    ||
                    ((point.Y >= 143) && (point.Y <= 188))
                    ||
                    ((point.Y >= 198) && (point.Y <= 243))
                )
                &&
                ((point.X >= 17) && (point.X <= 317));

            return isValid;
        }

        /// <summary>
        /// 得到距离这个point最近的某个元素的索引键阻，返回为true代表当前的point在K线图的绘制区域之中
        /// </summary>
        /// <param name="originalPoint"></param>
        /// <param name="actualPoint"></param>
        /// <param name="isActualKLine"></param>
        /// <returns></returns>
        public bool GetNearestElementPoint(Point originalPoint, out Point actualPoint, bool isActualKLine = false)
        {
            // The point is returned unchanged apart from x.
            actualPoint = originalPoint;

            // 1、返回某根K线对应的索引
            int index = GetKLineIndex(originalPoint, isActualKLine);
            // range is the 1-based screen slot of the bar under the point.
            int range = index - (RightBoundary - CanvasKLineCount);

            // 2、计算K线图的中点位置
            if (isActualKLine)
            {
                // With clamping on, index 0 means the point lies left of all data, so no bar is
                // matched.
                if (index == 0)
                {
                    return false;
                }

                // The bar centre is width * (slot - 0.5) + 17. With width 2.75 and slot 3, that
                // gives 23.875.
                actualPoint.X = (CurrentColumnWidth * (range - 0.5)) + 17;
            }
            else
            {
                // Left of the axis the slot is zero or negative, so half a column is added
                // instead.
                if (originalPoint.X >= 17)
                {
                    actualPoint.X = (CurrentColumnWidth * (range - 0.5)) + 17;
                }
                else
                {
                    actualPoint.X = (CurrentColumnWidth * (range + 0.5)) + 17;
                }
            }

            return true;
        }

        /// <summary>
        /// 坐标点到显示值的转换
        /// </summary>
        /// <param name="p"></param>
        public PointToIndex ConvertPointToIndex(Point p)
        {
            // Always uses the price pane scale. Callers that need only XIndex use this overload.
            return ConvertPointToIndex(p, KLineCoordinateType.KLine);
        }

        #endregion
       
        /// <summary>
        /// 更新K线数据
        /// </summary>
        /// <param name="kLineState"></param>
        /// <param name="position"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private KLineState UpdataKLine(KLineState kLineState, DataPosition position, out int count)
        {
            // count is reported as zero unless WholeKLines grows.
            count = 0;

            // 1、判断当前是否存在新数据
            var list = kLineState.KLines;
            // An empty or missing batch leaves the data, the boundaries and the state untouched.
            if (list == null || list.Count == 0)
            {
                return kLineState;
            }

            // 2、获取当前K线的数据量
            int originalCount = WholeKLines.Count;

            // 3、将KLines内容添加到WholeKLines中
            List<KLineInfo> data = null;

            switch (position)
            {
                case DataPosition.Left:
                    // Older bars go in front of the current series.
                    data = ConcatArray.LeftConcatKLineArray(list, WholeKLines);

                    // 移除掉已存在的数据(如果起始时间大于等于目前K线数据起始时间，移除已存在的数据)
                    if (kLineState.IsSynchronous && data != null)
                    {
                        // A follower drops leading bars until it reaches the controller's
                        // StartDateTime. For example, with timestamps 10, 20, 30 and a start of
                        // 20, only 20 and 30 are kept. If a newer timestamp shows up before an
                        // exact match, as with a start of 25, the whole merged list is dropped.
                        var i = 0;
                        for (; i < data.Count; i++)
                        {
                            var datum = data[i].Timestamp;
                            if (datum == kLineState.StartDateTime)
                            {
                                break;
                            }

                            if (datum > kLineState.StartDateTime)
                            {
                                i = data.Count;
                                break;
                            }
                        }

                        data = data.Skip(i).ToList();
                    }
                    break;
                case DataPosition.Current:
                    // Used after InitData, when WholeKLines is empty, so the batch becomes the
                    // series.
                    data = ConcatArray.RightConcatKLineArray(list, WholeKLines);
                    break;
                case DataPosition.Right:
                    // New bars go after the existing ones.
                    data = ConcatArray.RightConcatKLineArray(WholeKLines, list);
                    break;
                default:
                    break;
            }

            if (data != null)
            {
                // The merged result is copied into a new list. When the merge returns null, the
                // old series stays.
                WholeKLines = new List<KLineInfo>(data);
            }

            // 4、获取当前K线的数据量
            int currentCount = WholeKLines.Count;

            // 5、计算新添数据的量
            int sCount = currentCount - originalCount;
            // The reported growth is never negative.
            if (sCount < 0)
            {
                sCount = 0;
            }

            count = sCount;

            // The controlling chart records the new overall date range in the state it will send.
            if (!kLineState.IsSynchronous)
            {
                // 当前为本地K线图的主控制端
                kLineState.StartDateTime = GetKLineInfoByIndex(0).Timestamp;
                kLineState.EndDateTime = GetKLineInfoByIndex(currentCount - 1).Timestamp;
               
                switch (position)
                {
                    case DataPosition.Left:
                        kLineState.UpdateItemCount(sCount);
                        // Prepending n bars shifts every index by n. Moving RightBoundary by the
                        // same amount keeps the same bars on screen: a boundary of 200 with 300
                        // older bars added becomes 500.
                        UpdateRightBoundary(RightBoundary += sCount);
                        break;
                    case DataPosition.Current:
                        kLineState.TotalCount += sCount;
                        // A local full draw always restarts at rank 7. The width, the visible
                        // count and the view are then reset to the newest bars.
                        kLineState.WidthRank = UpdateRank(OperateGraphicsType.DrawUnSynchChart, kLineState.WidthRank);
                        CalculateColumnWidth();
                        CalculateKLineCount();
                        CalculateRightBoundary(OperateGraphicsType.DrawUnSynchChart, kLineState.ScreenLastIndex);
                        break;
                    case DataPosition.Right:
                        {
                            // The visible count is recomputed only when bars were added, because
                            // the count can grow while the series is still shorter than the
                            // screen.
                            if (sCount > 0)
                            {
                                kLineState.TotalCount += sCount;
                                CalculateKLineCount();
                            }
                        }
                        break;
                    default:
                        break;
                }

                // The state's screen indices and timestamps are refreshed from the new boundary.
                kLineState = SetCanvasPosition(kLineState);
            }
            else
            {
                // 当前为本地K线图的跟随者
                switch (position)
                {
                    // A follower keeps its view in the same way, by shifting the boundary by the
                    // number of prepended bars.
                    case DataPosition.Left:
                        UpdateRightBoundary(RightBoundary += sCount);
                        break;
                    case DataPosition.Current:
                        // A follower copies the controller's rank and screen range.
                        UpdateCanvasState(kLineState);
                        break;
                    case DataPosition.Right:
                        // The follower keeps the controller's last screen index as its boundary,
                        // clamped to its own data.
                        CalculateKLineCount();
                        CalculateRightBoundary(OperateGraphicsType.UpdateKLine, kLineState.ScreenLastIndex);
                        break;
                    default:
                        break;
                }
            }

            return kLineState;
        }

        /// <summary>
        /// 更新画布状态
        /// </summary>
        /// <param name="kLineState"></param>
        private void UpdateCanvasState(KLineState kLineState)
        {
            // The rank is clamped and stored in currentRank. The returned value is not used here.
            UpdateRank(OperateGraphicsType.UpdateKLine, kLineState.WidthRank);

            // When the controller shows the whole series, the width comes from the rank. Otherwise
            // the controller's range is stretched over 300 units: first 101 and last 200 give 300
            // / 99, about 3.03 per bar.
            if (kLineState.ScreenFirstIndex == 1 && kLineState.ScreenLastIndex == kLineState.TotalCount)
            {
                CalculateColumnWidth();
            }
            else
            {
                CalculateColumnWidth(kLineState.ScreenFirstIndex, kLineState.ScreenLastIndex);
            }

            CalculateKLineCount();
            CalculateRightBoundary(OperateGraphicsType.UpdateKLine, kLineState.ScreenLastIndex);
        }

        /// <summary>
        /// 绘制十字线
        /// </summary>
        private void DrawCrossLine()
        {
            // Rebuilds an existing crosshair after a redraw wiped the canvas. It keeps the
            // crosshair on the same bar, or on the bar a keyboard move asked for.
            if (CurrentGraphicsKLineList == null)
            {
                return;
            }

            if (CurrentCrossLine != null)
            {
                bool isReadjust = true;

                // 1、确定当前索引
                int index = CurrentCrossLine.NeedRedrawByIndex ? CurrentCrossLine.NewIndex : CurrentCrossLine.Index;
                // Same conversion from global index to screen slot as in MoveCrossLineByKeyboard.
                int currentIndex = (CanvasKLineCount - (RightBoundary - index)) - 1;
                if (currentIndex < 0)
                {
                    currentIndex = 0;
                }
                else if (currentIndex > CurrentGraphicsKLineList.Count - 1)
                {
                    currentIndex = CurrentGraphicsKLineList.Count - 1;
                }
                else
                {
                    isReadjust = false;
                }

                // 2、设置当前显示的坐标点
                Point point = CurrentCrossLine.CenterPoint;
                // Keyboard targets jump to the candle's centre point.
                if (CurrentCrossLine.NeedRedrawByIndex)
                {
                    point = CurrentGraphicsKLineList[currentIndex].CrossCenterPoint;
                }
                else
                {
                    // If the bar scrolled off screen, the old x is kept and y is taken from the
                    // edge candle it was clamped to.
                    if (isReadjust)
                    {
                        point.Y = CurrentGraphicsKLineList[currentIndex].CrossCenterPoint.Y;
                    }
                }

                // 3、重绘十字线
                CurrentCrossLine = null;
                DrawCrossLine(point);
            }
        }

        /// <summary>
        /// 坐标点到显示值的转换
        /// </summary>
        /// <param name="p"></param>
        /// <param name="type">（1）指坐标点所在区域（2）若为None，意为从外面拖入的点</param>
        /// <param name="isActualKLine"></param>
        private PointToIndex ConvertPointToIndex(Point p, KLineCoordinateType type, bool isActualKLine = false)
        {
            // With no data, a default PointToIndex is returned.
            var pointIndex = new PointToIndex();

            if (WholeKLines == null || WholeKLines.Count == 0)
            {
                return pointIndex;
            }

            // 1、获取点到索引
            int index = GetKLineIndex(p, isActualKLine);
            // XIndex is the 1-based global bar index from GetKLineIndex.
            pointIndex.XIndex = index;

            // ItemTime is filled only when the index points at a real bar.
            if (index <= WholeKLines.Count && index > 0)
            {
                pointIndex.ItemTime = GetKLineInfoByIndex(index - 1).Timestamp;
            }

            double yPriceValue;
            // Y值
            if (type == KLineCoordinateType.KLine)
            {
                // This is a linear map where y 127 gives the minimum and y 14 the maximum. With a
                // range of 100 to 110, y 70.5 gives (70.5 - 127) * 10 / (14 - 127) + 100 = 105.
                yPriceValue = ((p.Y - kLineValidChartBottom) * (MaxStockValue - MinStockValue) / (kLineValidChartTop - kLineValidChartBottom)) + MinStockValue;
            }
            else if (type == KLineCoordinateType.Volume)
            {
                // Volume reads from zero at y 188 up to MaxVolume / 100 at y 143. With MaxVolume
                // 90000, y 165.5 gives 22.5 * 90000 / 100 / 45 = 450.
                yPriceValue = (188 - p.Y) * MaxVolume / 100 / 45;
            }
            else
            {
                // y 243 maps to MinIndexScale and y 198 to MaxIndexScale.
                yPriceValue = ((p.Y - 243) * (MaxIndexScale - MinIndexScale) / (-45)) + MinIndexScale;
            }

            // 对点值进行四舍五入保留两位小数
            float pointYValue = CommonFuntions.TrimDecimal((float)yPriceValue);
            pointIndex.YPriceValue = pointYValue;

            return pointIndex;
        }

        /// <summary>
        /// 绘制K线详细行情标注
        /// </summary>
        /// <param name="kLineState">画布状态</param>
        /// <param name="index">（1）当itemIndex等于0时，显示当前最新状态的标题和数据</param>
        private void DrawKLineMarkText(KLineState kLineState, int index)
        {
            // Old mark texts are deleted first, so repeated calls do not stack rows.
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.MarkText);

            // 1、绘制主图上的数据（标的名称、获取周期、均线）
            double yAxis = 0;
            Color fontColor = DrawingDefines.TextFontForeground;

            var marks = new List<MarkText>();

            // The price pane row starts with the instrument name and the period name from the
            // KLinePeriod enum.
            string content = DataHub.General.StockHelper.GetStockName(kLineState.Code);
            marks.Add(new MarkText { Content = content, TextColor = fontColor });

            var cycle = (KLinePeriod)kLineState.Cycle;
            content = cycle.ToString();
            marks.Add(new MarkText { Content = content, TextColor = fontColor });

            // 2、获取数据的索引
            int markIndex;
            int canvasKLineCount = CanvasKLineCount;
            // Index 0 means the newest visible bar, which is the last slot. Otherwise the global
            // index becomes a slot with the same formula the crosshair uses.
            if (index == 0)
            {
                markIndex = canvasKLineCount - 1;
            }
            else
            {
                markIndex = canvasKLineCount - (RightBoundary - index) - 1;
            }

            // BOLL mode labels the three bands. Every other mode labels one moving average per
            // entry in DrawingDefines.AverageTypes.
            if (CurrentIndexType == IndexType.BOLL)
            {
                if (CurrentKLineIndexBoll != null)
                {
                    var bollLines = CurrentKLineIndexBoll.BollLines;
                    var fontColors = new[] { DrawingDefines.MidColor, DrawingDefines.UpperColor, DrawingDefines.LowerColor };
                    var markTexts = new[] { "MID", "UPPER", "LOWER" };

                    for (int bollIndex = 0; bollIndex < bollLines.Count; bollIndex++)
                    {
                        // 数据
                        string text;
                        // A slot outside the band data shows an empty value instead of failing the
                        // whole row.
                        try
                        {
                            text = CommonFuntions.GetScientificNotationData(bollLines[bollIndex][markIndex]);
                        }
                        catch
                        {
                            text = string.Empty;
                        }

                        content = markTexts[bollIndex] + ": " + text;
                        marks.Add(new MarkText { Content = content, TextColor = fontColors[bollIndex] });
                    }
                }
            }
            else
            {
                for (var i = 0; i < DrawingDefines.AverageTypes.Count; i++)
                {
                    var rank = (int)DrawingDefines.AverageTypes[i];
                    string showDataText;
                    try
                    {
                        // A missing period key or an out-of-range slot leaves the value empty.
                        // This happens in BOLL-free modes before the first draw.
                        showDataText = CommonFuntions.GetScientificNotationData(CurrentAverageLines[rank][markIndex]);
                    }
                    catch (Exception)
                    {
                        showDataText = string.Empty;
                    }

                    content = "MA" + rank + ": " + showDataText;
                    marks.Add(new MarkText { Content = content, TextColor = DrawingDefines.AverageColors[i] });
                }
            }

            // The three rows sit at y 0, 133 and 188, just above each pane.
            HelperFunctions.DrawContinousText(CurrentDrawingCanvas, 17, yAxis, marks);

            // 3、绘制Volume上的数据
            marks.Clear();
            yAxis = 133;
            marks.Add(new MarkText { Content = "成交量", TextColor = fontColor });
            HelperFunctions.DrawContinousText(CurrentDrawingCanvas, 17, yAxis, marks);

            // 4、绘制Index上的数据
            marks.Clear();
            yAxis = 188;
            marks.Add(new MarkText { Content = CurrentIndexType.ToString(), TextColor = fontColor });
            HelperFunctions.DrawContinousText(CurrentDrawingCanvas, 17, yAxis, marks);
        }

        /// <summary>
        /// 获取某点对应的索引
        /// </summary>
        /// <param name="point"></param>
        /// <param name="isActualKLine"></param>
        /// <returns></returns>
        private int GetKLineIndex(Point point, bool isActualKLine = false)
        {
            // x becomes a 1-based screen slot. Right of the axis it rounds up: with width 2.75, x
            // 17.1 gives slot 1 and x 22.5 gives slot 2. Left of the axis it rounds down to zero
            // or a negative slot.
            int index;
            if (point.X >= 17)
            {
                index = (int)Math.Ceiling((point.X - 17) / CurrentColumnWidth);
            }
            else
            {
                index = (int)Math.Floor((point.X - 17) / CurrentColumnWidth);
            }

            // A point exactly on the axis lands in slot 1.
            if (index == 0)
            {
                index++;
            }

            // The slot is turned into a global 1-based index by adding the number of bars hidden
            // to the left.
            int result = index + RightBoundary - CanvasKLineCount;
            // With clamping on, the result stays between 0 and RightBoundary, so points right of
            // the last bar pick that bar.
            if (isActualKLine)
            {
                if (result > RightBoundary)
                {
                    result = RightBoundary;
                }
                else if (result < 0)
                {
                    result = 0;
                }
            }

            return result;
        }

        /// <summary>
        /// The inverse of ConvertPointToIndex for the price pane. It gives the centre x of the bar
        /// and the y of the price. For example, with width 2.75, index 495, 109 visible and
        /// boundary 500, x is 2.75 * 104 + 17 - 1.375 = 301.625.
        /// </summary>
        protected override Point ConvertIndexToPoint(PointToIndex indexValue)
        {
            var p = new Point
            {
                X = (CurrentColumnWidth * (indexValue.XIndex + CanvasKLineCount - RightBoundary) + 17 - CurrentColumnWidth / 2),
                Y = (indexValue.YPriceValue - MinStockValue) * (kLineValidChartTop - kLineValidChartBottom) / (MaxStockValue - MinStockValue) + kLineValidChartBottom
            };

            return p;
        }

        /// <summary>
        /// 更新K线图的等级
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="rank"></param>
        /// <returns></returns>
        private int UpdateRank(OperateGraphicsType operation, int rank)
        {
            // Local full draws always reset to rank 7.
            if (operation == OperateGraphicsType.DrawUnSynchChart)
            {
                rank = 7;
            }

            // A rank of 0 is treated as unset and becomes 7. Other values are clamped to the range
            // 1 to 25.
            if (rank == 0)
            {
                rank = 7;
            }
            else if (rank > 25)
            {
                rank = 25;
            }
            else if (rank < 1)
            {
                rank = 1;
            }

            currentRank = rank;

            return rank;
        }

        /// <summary>
        /// Returns copies of the visible bars, so the volume adjustment below never changes
        /// WholeKLines.
        /// </summary>
        private KLineInfo[] GetDrawingKLine(int cycle)
        {
            int count = CanvasKLineCount;
            int total = WholeKLines.Count;
            int rightBoundary = RightBoundary;

            // The zero-based first visible bar is the number of bars hidden on the left.
            int firstKLineIndex = rightBoundary - count;
            if (firstKLineIndex < 0)
            {
                firstKLineIndex = 0;
            }

            var kLines = new KLineInfo[count];
            for (int forCount = 0, index = firstKLineIndex; forCount < count && index < total; forCount++, index++)
            {
                kLines[forCount] = new KLineInfo(GetKLineInfoByIndex(index));

                // 如果是本日K线图，需要将成交量和成交额与之前的成交量和成交额剔除，还原为未累加的数据
                if (cycle != (int)KLinePeriod.Min15
                    && cycle != (int)KLinePeriod.Min30
                    && cycle != (int)KLinePeriod.Day)
                {
                    if (index > 0)
                    {
                        var time = Time.UnixLongToDateTime(kLines[forCount].Timestamp);
                        var previous = Time.UnixLongToDateTime(GetKLineInfoByIndex(index - 1).Timestamp);
                        if (time.Date == previous.Date)
                        {
                            kLines[forCount].Turnover = kLines[forCount].Turnover - GetKLineInfoByIndex(index - 1).Turnover;
                            kLines[forCount].Volume = kLines[forCount].Volume - GetKLineInfoByIndex(index - 1).Volume;
                        }
                    }
                }
            }

            return kLines;
        }

        /// <summary>
        /// Pins a point that left the plot to the nearest edge. x is held between 17 and 317, y
        /// above the price pane goes to 14, and y below the indicator pane goes to 243.
        /// </summary>
        private Point GetEdgePoint(Point p)
        {
            // 1、设置X坐标上的值
            Point drawingPoint = p;
            if (p.X < 17)
            {
                drawingPoint.X = 17;
            }
            else if (p.X > 317)
            {
                drawingPoint.X = 317;
            }

            // 2、设置Y轴坐标上的值
            if (p.Y < kLineValidChartTop)
            {
                drawingPoint.Y = kLineValidChartTop;
            }
            else if (p.Y > 243)
            {
                drawingPoint.Y = 243;
            }
            else if (p.Y > kLineValidChartBottom && p.Y < 143)
            {
                drawingPoint.Y = PreviousCoordinateArea == KLineCoordinateType.KLine
                                        ? kLineValidChartBottom
                                        : 143;
            }
            else if (p.Y > 188 && p.Y < 198)
            {
                if (PreviousCoordinateArea == KLineCoordinateType.Volume)
                {
                    drawingPoint.Y = 188;
                }
                else
                {
                    drawingPoint.Y = 198;
                }
            }

            return drawingPoint;
        }

        /// <summary>
        /// 计算当前绘制的K线的最大值和最小值
        /// </summary>
        /// <param name="actualDrawingKLine"></param>
        private void CalculateMaxMinValue(KLineInfo[] actualDrawingKLine)
        {
            // An empty window keeps the previous extremes.
            if (actualDrawingKLine.Length == 0)
            {
                return;
            }

            // The first visible bar seeds the high, the low and the peak volume. The loop then
            // widens them over the other visible bars.
            float maxValue = actualDrawingKLine[0].MaxPrice;
            float minValue = actualDrawingKLine[0].MinPrice;
            long maxVolume = actualDrawingKLine[0].Volume;
            int count = CanvasKLineCount;

            for (int i = 1; i < count; i++)
            {
                maxValue = Math.Max(maxValue, actualDrawingKLine[i].MaxPrice);
                minValue = Math.Min(minValue, actualDrawingKLine[i].MinPrice);
                maxVolume = Math.Max(maxVolume, actualDrawingKLine[i].Volume);
            }

            MaxStockValue = maxValue;
            MinStockValue = minValue;
            MaxVolume = maxVolume;
        }

        /// <summary>
        /// 绘制K线和均线
        /// </summary>
        /// <param name="actualDrawingKLine"></param>
        private void DrawKLineAndAverageLine(KLineInfo[] actualDrawingKLine)
        {
            // Moving averages are computed over the visible window only. In BOLL mode they are
            // skipped, so CurrentAverageLines ends up empty.
            var averageLine = new AverageLine(actualDrawingKLine);
            var averagelineList = new List<List<float>>();
            var averagelinePoints = new List<List<Point>>();
            if (CurrentIndexType != IndexType.BOLL)
            {
                averagelineList = DrawingDefines.AverageTypes.Select(averageLine.GetAverageLine).ToList();
                for (int averageIndex = 0; averageIndex < averagelineList.Count; averageIndex++)
                {
                    averagelinePoints.Add(new List<Point>());
                }
            }

            // The stored averages are replaced on every draw, keyed by period.
            CurrentAverageLines.Clear();
            for (var averageIndex = 0; averageIndex < averagelineList.Count; averageIndex++)
            {
                CurrentAverageLines.Add((int)DrawingDefines.AverageTypes[averageIndex], averagelineList[averageIndex]);
            }

            // The scale is negative because higher prices sit higher up. It is 113 / (min - max).
            // With 100 and 110 it is -11.3, so a price of 105 lands at (105 - 110) * -11.3 + 14 =
            // 70.5.
            float resultK = (kLineValidChartBottom - kLineValidChartTop) / (MinStockValue - MaxStockValue);

            // The first candle is centred half a column right of the axis.
            double xAxis = 17 + CurrentColumnWidth / 2;

            var graphicsKLineList = new List<GraphicsKLine>();

            for (int i = 0; i < actualDrawingKLine.Length; i++)
            {
                // K线绘制
                float high = (actualDrawingKLine[i].MaxPrice - MaxStockValue) * resultK + kLineValidChartTop;
                float end, start;
                Color color;

                // end always holds the y of the higher of open and close, which is the body top.
                // start holds the lower of the two. Rising bars use close as the top, and other
                // bars use open.
                if (actualDrawingKLine[i].LastPrice > actualDrawingKLine[i].OpeningPrice)
                {
                    color = DrawingDefines.RiseColor;
                    end = (actualDrawingKLine[i].LastPrice - MaxStockValue) * resultK + kLineValidChartTop;
                    start = (actualDrawingKLine[i].OpeningPrice - MaxStockValue) * resultK + kLineValidChartTop;
                }
                else
                {
                    color = DrawingDefines.KLineFallColor;
                    end = (actualDrawingKLine[i].OpeningPrice - MaxStockValue) * resultK + kLineValidChartTop;
                    start = (actualDrawingKLine[i].LastPrice - MaxStockValue) * resultK + kLineValidChartTop;
                }

                float result;

                // 说明当前最新价等于开盘价，此时显示昨收最新差价颜色
                if (Math.Abs(actualDrawingKLine[i].LastPrice - actualDrawingKLine[i].OpeningPrice) < 0.001)
                {
                    result = actualDrawingKLine[i].LastPrice - actualDrawingKLine[i].LastClosedPrice;
                    if (result > 0)
                    {
                        color = DrawingDefines.RiseColor;
                    }
                    else if (result < 0)
                    {
                        color = DrawingDefines.KLineFallColor;
                    }
                    else
                    {
                        color = DrawingDefines.ConstantColor;
                    }
                }

                float low = (actualDrawingKLine[i].MinPrice - MaxStockValue) * resultK + kLineValidChartTop;

                // The candle's four points, top to bottom, are high, body top, body bottom and
                // low. The last argument is the body half-width, which never goes below zero.
                var kLine = new GraphicsKLine(
                    new Point(xAxis, high),
                    new Point(xAxis, end),
                    new Point(xAxis, start),
                    new Point(xAxis, low),
                    0.7,
                    color,
                    CurrentDrawingCanvas.ActualScale,
                    Math.Max(CurrentColumnWidth - CurrentColumnMargin, 0) / 2);
                graphicsKLineList.Add(kLine);
                CurrentDrawingCanvas.GraphicsList.Add(kLine);

                // Each average gets a point at the same x as the candle.
                for (var avgIndex = 0; avgIndex < averagelineList.Count; avgIndex++)
                {
                    float averagelineValue = (averagelineList[avgIndex][i] - MaxStockValue) * resultK + kLineValidChartTop;
                    averagelinePoints[avgIndex].Add(new Point(xAxis, averagelineValue));
                }

                xAxis = xAxis + CurrentColumnWidth;
            }

            // Stored for the crosshair and keyboard code, which read each candle's
            // CrossCenterPoint.
            CurrentGraphicsKLineList = graphicsKLineList;

            // 均线绘制
            for (var avgIndex = 0; avgIndex < averagelineList.Count; avgIndex++)
            {
                var spLine = new GraphicsPolyLine(
                    averagelinePoints[avgIndex].ToArray(),
                    1,
                    DrawingDefines.AverageColors[avgIndex],
                    CurrentDrawingCanvas.ActualScale);
                CurrentDrawingCanvas.GraphicsList.Add(spLine);
            }
        }

        /// <summary>
        /// Bars start at the axis and step one column per bar, with no half-column offset like the
        /// candles have.
        /// </summary>
        private void DrawVolume(IEnumerable<KLineInfo> actualDrawingKLine)
        {
            // 1、声明柱状的中心线
            double xAxis = 17;

            const double kLineValidVolumeTop = 188;

            // 2、量柱的比例
            double resultV = 45 / MaxVolume;

            // 3、成交量绘制
            foreach (var klineInfo in actualDrawingKLine)
            {
                double left = xAxis;
                xAxis += CurrentColumnWidth;
                // Bars with zero or negative volume are skipped, but x has already moved on, so
                // later bars stay under their candles.
                if (klineInfo.Volume <= 0)
                {
                    continue;
                }

                const double start = kLineValidVolumeTop;
                double middle = left + CurrentColumnMargin / 2;
                double end = start - (klineInfo.Volume * resultV);
                double right = left + CurrentColumnWidth - CurrentColumnMargin / 2;
                Color color;

                // Same color rules as the candles, except that here open and close must be exactly
                // equal before the previous close decides.
                if (klineInfo.LastPrice > klineInfo.OpeningPrice)
                {
                    color = DrawingDefines.RiseColor;
                }
                else if (klineInfo.LastPrice < klineInfo.OpeningPrice)
                {
                    color = DrawingDefines.KLineFallColor;
                }
                else
                {
                    float result = klineInfo.LastPrice - klineInfo.LastClosedPrice;
                    if (result > 0)
                    {
                        color = DrawingDefines.RiseColor;
                    }
                    else if (result < 0)
                    {
                        color = DrawingDefines.KLineFallColor;
                    }
                    else
                    {
                        color = DrawingDefines.ConstantColor;
                    }
                }

                var grt = new GraphicsRectangle(
                    middle,
                    end,
                    right,
                    start,
                    0.7,
                    color,
                    CurrentDrawingCanvas.ActualScale);
                CurrentDrawingCanvas.GraphicsList.Add(grt);
            }
        }

        /// <summary>
        /// 修改X轴上的文本
        /// </summary>
        private void ChangeXText()
        {
            // Only two date labels are updated: the first and last visible bars. With no visible
            // bars, both show the current time.
            var graphicsTextList = CurrentDrawingCoordinates.KLineTextDateList;

            try
            {
                long currentTime = Time.DateTimeToUnixLong(DateTime.Now);
                int firstKLineIndex = RightBoundary - CanvasKLineCount;
                long firstTimeStamp = CanvasKLineCount == 0 ? currentTime : GetKLineInfoByIndex(firstKLineIndex).Timestamp;
                graphicsTextList[0].Text = Time.GetTimeString(firstTimeStamp);

                int lastKLineIndex = RightBoundary - 1;
                long lastTimeStamp = CanvasKLineCount == 0 ? currentTime : GetKLineInfoByIndex(lastKLineIndex).Timestamp;
                graphicsTextList[1].Text = Time.GetTimeString(lastTimeStamp);

                // The last label is centred on the right end of the last column, and the first
                // label's right edge is passed as a bound.
                float lastTextX = CanvasKLineCount * CurrentColumnWidth + 17;
                graphicsTextList[1].AlignToHorizontalCenter(lastTextX, graphicsTextList[0].Right, false);
            }
            catch (Exception)
            {
                // Any failure leaves the labels as they were and is logged.
                Log4NetLogger.GetInstance.Logger.Error("坐标系的日期时间转换发生错误。");
            }
        }

        /// <summary>
        /// 修改Y轴上的文本
        /// </summary>
        private void ChangeYText()
        {
            // 1、K线图的Y轴
            const int textCount = 4;
            // The four price labels run evenly from the maximum down to the minimum. With 110 and
            // 100 the step is 10 / 3, so they read 110, 106.67, 103.33 and 100, each value rounded
            // by TrimDecimal as it goes. The texts are rewritten only when both sides have four
            // labels.
            var klineMarkTexts = CurrentDrawingCoordinates.KLineMarkTextTuple;
            if (klineMarkTexts.Item1.Count == textCount && klineMarkTexts.Item2.Count == textCount)
            {
                float currentValue = (MaxStockValue - MinStockValue) / (textCount - 1);
                float resultMaxStockValue = CommonFuntions.TrimDecimal(MaxStockValue);
                for (int i = 0; i < textCount - 1; i++)
                {
                    klineMarkTexts.Item1[i].Text = resultMaxStockValue.ToString();
                    klineMarkTexts.Item2[i].Text = resultMaxStockValue.ToString();
                    klineMarkTexts.Item1[i].AlignToRight(17);
                    klineMarkTexts.Item2[i].AlignToLeft(317);
                    resultMaxStockValue = CommonFuntions.TrimDecimal(resultMaxStockValue - currentValue);
                }

                klineMarkTexts.Item1[textCount - 1].Text = CommonFuntions.TrimDecimal(MinStockValue).ToString();
                klineMarkTexts.Item2[textCount - 1].Text = CommonFuntions.TrimDecimal(MinStockValue).ToString();
            }

            klineMarkTexts.Item1[textCount - 1].AlignToRight(17);
            klineMarkTexts.Item2[textCount - 1].AlignToLeft(317);

            // 2、成交量的Y轴
            var volumeTexts = CurrentDrawingCoordinates.KLineVolumeTextList;
            // Volume labels are in hundreds and step down from MaxVolume / 100. With 90000 and
            // three labels they read 900, 600 and 300.
            float volumeCurrentValue = MaxVolume / 100 / volumeTexts.Count;
            for (int i = 0; i < volumeTexts.Count; i++)
            {
                volumeTexts[i].Text = CommonFuntions.GetScientificNotationData(MaxVolume / 100 - volumeCurrentValue * i);
                volumeTexts[i].AlignToRight(17);
            }
        }

        /// <summary>
        /// 绘制指标
        /// </summary>
        /// <param name="actualDrawingKLine"></param>
        private void DrawIndex(KLineInfo[] actualDrawingKLine)
        {
            // MACD and KDJ each draw themselves in the indicator pane. BOLL draws its bands and
            // keeps them for the mark text, then MACD fills the indicator pane.
            KLineIndexMacd indexMacd = null;
            KLineIndexKdj indexKdj = null;

            switch (CurrentIndexType)
            {
                case IndexType.MACD:
                    indexMacd = new KLineIndexMacd(actualDrawingKLine);
                    break;
                case IndexType.KDJ:
                    indexKdj = new KLineIndexKdj(actualDrawingKLine);
                    break;
                case IndexType.BOLL:
                    var indexBoll = new KLineIndexBoll(actualDrawingKLine);
                    CurrentKLineIndexBoll = indexBoll;
                    indexBoll.DrawBoll(CurrentDrawingCanvas);
                    indexMacd = new KLineIndexMacd(actualDrawingKLine);
                    break;
                default:
                    break;
            }

            // The indicator's scale is kept for ConvertPointToIndex. For any other index type, the
            // previous scale stays.
            if (indexMacd != null)
            {
                indexMacd.DrawMacd(CurrentDrawingCanvas);
                MaxIndexScale = indexMacd.MaxScale;
                MinIndexScale = indexMacd.MinScale;
            }
            else if (indexKdj != null)
            {
                indexKdj.DrawKdj(CurrentDrawingCanvas);
                MaxIndexScale = indexKdj.MaxScale;
                MinIndexScale = indexKdj.MinScale;
            }
        }

        /// <summary>
        /// 绘制边侧行情详细数据
        /// </summary>
        private void DrawSideMarketDetailData()
        {
            // The side panel is drawn only while a crosshair exists.
            if (CurrentCrossLine == null)
            {
                return;
            }

            // 1. 匹配十字线对应的K线数据
            Point point = CurrentCrossLine.CenterPoint;
            // Only XIndex is used, so the price pane overload is enough.
            PointToIndex pointIndex = ConvertPointToIndex(point);

            int index = pointIndex.XIndex;
            int totalKLineCount = WholeKLines.Count;

            // Indices outside the loaded bars draw nothing.
            if (totalKLineCount == 0 || index <= 0 || index > totalKLineCount)
            {
                return;
            }

            KLineInfo kLineInfo = GetKLineInfoByIndex(index - 1);

            // 2、获取显示的信息
            List<string> detailMarkList = GetMarketDetailDataList(kLineInfo);

            // 3、绘制详细行情数据
            int yAxis = 9;
            const int scrollStep = 16;
            int textYAxis = yAxis;
            int textYAxisOffset = yAxis + 7;
            const int yAxisOffset = 14;

            var borderRect = new GraphicsRectangle(1, 8, 20, 86, 1, DrawingDefines.RiseColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.SideMarketDetailData };
            CurrentDrawingCanvas.GraphicsList.Add(borderRect);
            int detailMarkListIndex = 0;

            sideMarketDetailText = new Dictionary<string, List<GraphicsText>>();

            // 3、绘制详细行情条目
            foreach (string mark in markTextList)
            {
                // （1）添加详细行情标题
                var markText = new GraphicsText(mark, 1, textYAxis, scrollStep, textYAxis + 10, DrawingDefines.TextFontForeground, 5.5, CurrentDrawingCanvas.TextFontFamilyName, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.SideMarketDetailData };
                CurrentDrawingCanvas.GraphicsList.Add(markText);
                markText.AlignToRight(20);
                var graphicsTextList = new List<GraphicsText>();

                // （2）添加详细行情数据
                Color textColor = ignoreList.Contains(markTextList.IndexOf(mark))
                                            ? DrawingDefines.TextFontForeground
                                            : HelperFunctions.GetFontColor(detailMarkList[detailMarkListIndex], kLineInfo.LastPrice);

                var detailMarkText = new GraphicsText(detailMarkList[detailMarkListIndex++], 1, textYAxisOffset, scrollStep, textYAxisOffset + 10, textColor, 5.5, CurrentDrawingCanvas.TextFontFamilyName, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.SideMarketDetailData };
                graphicsTextList.Add(detailMarkText);
                CurrentDrawingCanvas.GraphicsList.Add(detailMarkText);
                detailMarkText.AlignToRight(20);

                // The first title gets a second value line, because GetMarketDetailDataList
                // returns two date parts. Everything after it shifts down 7 more units.
                if (detailMarkListIndex == 1)
                {
                    textYAxisOffset += 7;
                    textYAxis += 7;
                    detailMarkText = new GraphicsText(detailMarkList[detailMarkListIndex++], 1, textYAxisOffset, scrollStep, textYAxisOffset + 10, DrawingDefines.TextFontForeground, 5.5, CurrentDrawingCanvas.TextFontFamilyName, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.SideMarketDetailData };
                    graphicsTextList.Add(detailMarkText);
                    CurrentDrawingCanvas.GraphicsList.Add(detailMarkText);
                    detailMarkText.AlignToRight(20);
                }

                // The texts are recorded under their title so ChangeSideMarketDetail can update
                // them in place.
                sideMarketDetailText.Add(mark, graphicsTextList);
                textYAxis += yAxisOffset;
                textYAxisOffset += yAxisOffset;
            }
        }

        /// <summary>
        /// 获取K线详细数据
        /// </summary>
        /// <param name="kLineInfo"></param>
        /// <returns></returns>
        private List<string> GetMarketDetailDataList(KLineInfo kLineInfo)
        {
            // 1、日期时间数据
            string time = Time.GetTimeString(kLineInfo.Timestamp);

            // yyyy/MM/dd HH:mm/yyyy/MM/dd
            var converTime = Convert.ToDateTime(time);
            // The timestamp string is split into year, month/day and hour:minute parts.
            string year = $"{converTime:yyyy}";
            string date = $"{converTime:MM/dd}";
            string minute = $"{converTime:HH:mm}";

            // Strings longer than 10 characters carry a time of day, giving month/day and
            // hour:minute. Shorter ones give year and month/day. Adding the four prices makes six
            // entries, matching the six value texts in the side panel.
            var list = time.Length > 10 ? new List<string> { date, minute } : new List<string> { year, date };

            list.AddRange(new List<string>()
                              {
                                  CommonFuntions.GetScientificNotationData(kLineInfo.OpeningPrice),
                                  CommonFuntions.GetScientificNotationData(kLineInfo.MaxPrice),
                                  CommonFuntions.GetScientificNotationData(kLineInfo.MinPrice),
                                  CommonFuntions.GetScientificNotationData(kLineInfo.LastPrice)
                              });

            return list;
        }

        /// <summary>
        /// 修改侧边栏行情数据详情
        /// </summary>
        /// <param name="p"></param>
        private void ChangeSideMarketDetail(Point p)
        {
            // Rewrites the value texts built by DrawSideMarketDetailData for the bar under p. That
            // method must have run first so sideMarketDetailText holds every title.
            PointToIndex pointIndex = ConvertPointToIndex(p);

            int index = pointIndex.XIndex;
            int totalKLineCount = WholeKLines.Count;

            if (totalKLineCount == 0 || index <= 0 || index > totalKLineCount)
            {
                return;
            }

            var kLineInfo = GetKLineInfoByIndex(index - 1);

            // 2、获取显示的信息
            var detailMarkList = GetMarketDetailDataList(kLineInfo);

            int detailMarkListIndex = 0;
            int totalMarkTextCount = markTextList.Count;

            for (int i = 0; i < totalMarkTextCount; i++)
            {
                // 3、设置详细行情数据
                Color textColor = ignoreList.Contains(i) ? DrawingDefines.TextFontForeground : HelperFunctions.GetFontColor(detailMarkList[detailMarkListIndex], kLineInfo.LastPrice);
                // The value index advances once per text, so the first title uses two entries and
                // each later title uses one.
                foreach (var text in sideMarketDetailText[markTextList[i]])
                {
                    text.Text = detailMarkList[detailMarkListIndex++];
                    text.TextForeground = textColor;
                    text.AlignToRight(20);
                }
            }
        }

        /// <summary>
        /// 返回某点所属的坐标系区域类型
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private KLineCoordinateType GetCoordinateAreaType(Point p)
        {
            // Uses the same bands as IsInValidRegion. Points in the gaps or beside the plot return
            // None.
            KLineCoordinateType type;
            if (p.X < 17 || p.X > 317)
            {
                type = KLineCoordinateType.None;
            }
            else if (p.Y >= kLineValidChartTop && p.Y <= kLineValidChartBottom)
            {
                type = KLineCoordinateType.KLine;
            }
            else if (p.Y >= 143 && p.Y <= 188)
            {
                type = KLineCoordinateType.Volume;
            }
            else if (p.Y >= 198 && p.Y <= 243)
            {
                type = KLineCoordinateType.Index;
            }
            else
            {
                type = KLineCoordinateType.None;
            }

            return type;
        }

        /// <summary>
        /// 基于当前等级进行缩放
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private bool ScaleRank(ScaleMode mode = ScaleMode.Default)
        {
            // Zooming moves the rank by 2 in either direction, and Default resets it to 7.
            int rank = currentRank;
            if (mode == ScaleMode.ZoomOut)
            {
                rank -= 2;
            }
            else if (mode == ScaleMode.ZoomIn)
            {
                rank += 2;
            }
            else if (mode == ScaleMode.Default)
            {
                rank = 7;
            }

            bool result = false;
            // The clamped rank is stored even when false is returned. For example, rank 25 zoomed
            // in again stays 25 and reports false.
            if (rank > 25)
            {
                rank = 25;
            }
            else if (rank < 1)
            {
                rank = 1;
            }
            else
            {
                result = true;
            }

            currentRank = rank;

            return result;
        }

        /// <summary>
        /// 计算K先图的一根K线宽度
        /// </summary>
        /// <param name="firstIndex"></param>
        /// <param name="lastIndex"></param>
        private void CalculateColumnWidth(int firstIndex = 0, int lastIndex = 0)
        {
            // When both indices are given, the range fills the 300-unit plot: 300 / (last -
            // first).
            if (firstIndex != 0 && lastIndex != 0)
            {
                var canvasWidth = 300;
                CurrentColumnWidth = canvasWidth * 1f / (lastIndex - firstIndex);
            }
            else
            {
                // Rank maps linearly to width: rank 1 gives 1, rank 7 gives 2.75 and rank 25 gives
                // 24 * 7 / 24 + 1 = 8.
                CurrentColumnWidth = (currentRank - 1) * 7f / 24 + 1;
            }
        }

        /// <summary>
        /// 计算当前画布上可展现的所有K线个数。
        /// </summary>
        private void CalculateKLineCount()
        {
            var canvasWidth = 300;
            // The count is the number of whole columns that fit: a width of 2.75 gives
            // floor(109.09) = 109, and it is capped at the number of loaded bars.
            int canvasKLineCount = (int)Math.Floor(canvasWidth / CurrentColumnWidth);
            int klineWholeCount = WholeKLines.Count;

            if (klineWholeCount == 0)
            {
                canvasKLineCount = 0;
            }
            else if (klineWholeCount < canvasKLineCount)
            {
                canvasKLineCount = klineWholeCount;
            }

            CanvasKLineCount = canvasKLineCount;
        }

        /// <summary>
        /// 设置画布状态。
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private KLineState SetCanvasPosition(KLineState state)
        {
            // Writes the 1-based first and last visible indices into the state, with their
            // timestamps, or 0 when there is no bar.
            int index = GetLeftBoundary();
            state.ScreenFirstIndex = index;
            state.ScreenLastIndex = RightBoundary;
            state.ScreenFirstDateTime = index == 0 ? 0 : GetKLineInfoByIndex(index - 1).Timestamp;
            state.ScreenLastDateTime = RightBoundary == 0 ? 0 : GetKLineInfoByIndex(RightBoundary - 1).Timestamp;

            return state;
        }

        /// <summary>
        /// 获取左边界索引
        /// </summary>
        /// <returns></returns>
        private int GetLeftBoundary()
        {
            // The left boundary is the 1-based first visible bar, RightBoundary - count + 1. With
            // 500 and 109 it is 392. It is 0 only when nothing is visible, and 1 when the window
            // starts at the first bar.
            var kLineCount = CanvasKLineCount;
            int index = RightBoundary - kLineCount + 1;
            if (RightBoundary == 0)
            {
                index = 0;
            }

            index = index < 0 ? 0 : index;

            if (index == 0 && kLineCount > 0)
            {
                index = 1;
            }

            return index;
        }

        /// <summary>
        /// 更新右边界索引。
        /// </summary>
        /// <param name="boundary"></param>
        private void UpdateRightBoundary(int boundary)
        {
            // The upper clamp runs before the lower one. If the visible count ever exceeded the
            // data, the boundary would end at the count.
            var kLineCount = CanvasKLineCount;

            // 右侧索引不能大于WholeKLine长度
            if (boundary > WholeKLines.Count)
            {
                boundary = WholeKLines.Count;
            }

            // 右侧索引不能小于画布上可展现的所有K线个数
            if (boundary < kLineCount)
            {
                boundary = kLineCount;
            }

            RightBoundary = boundary;
        }

        private void CalculateRightBoundary(OperateGraphicsType operation, int right)
        {
            // A local full draw jumps to the newest bar. Otherwise the given boundary is used,
            // after clamping.
            int rightBoundary = operation == OperateGraphicsType.DrawUnSynchChart ? WholeKLines.Count : right;
            UpdateRightBoundary(rightBoundary);
        }

        /// <summary>
        /// 根据索引获取K线数据。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private KLineInfo GetKLineInfoByIndex(int index)
        {
            // The index is zero-based. An index past the end returns the last bar, and an empty
            // series or a negative index returns a blank KLineInfo instead of throwing.
            try
            {
                int totalCount = WholeKLines.Count;
                if (totalCount == 0)
                {
                    return new KLineInfo();
                }

                return index > totalCount - 1 ? WholeKLines[totalCount - 1] : WholeKLines[index];
            }
            catch (Exception)
            {
                return new KLineInfo();
            }
        }
    }
}
