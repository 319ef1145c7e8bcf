/*
 * Draws a multi-day intraday minute chart on a DrawingCanvas: a price polyline, an average-price
 * line, per-minute volume bars, grid and axis labels, and a crosshair. Incoming TimeSharingState
 * data goes through UpdataTimeSharingData, which parses each day's Detail JSON into DetailList and
 * stores the days in WholeTimeSharingInfos, newest first. DrawChart then works out the axis
 * maxima, which also turns cumulative totals into per-minute figures, draws labels and lines, and
 * caches every drawn minute in TimeSharingSpots. The crosshair methods map pixels to (day, minute)
 * pairs through that cache. Realtime updates merge into the newest day and trigger a redraw. The
 * geometry is fixed: x from 17 to 317, y from 8 to 243, 242 minute slots per day, and
 * ScreenFirstIndex days visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Privovex.Utilities.Common;
using Privovex.KLine.Utilities;
using TimeSharingMarkTextTuple = System.Tuple<System.Collections.Generic.List<Privovex.KLine.GraphicsText>, System.Collections.Generic.List<Privovex.KLine.GraphicsText>>;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Market;
using Privovex.Models;
using Privovex.Log4net;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 分时图绘制实体类。
    /// </summary>
    public class DrawingTimeSharingChart : DrawingChartBase, IDrawing
    {
        #region 字段
        /// <summary>
        /// 有效区域值的判定锁。
        /// </summary>
        bool inRegion;
        /// <summary>
        /// Backing value for CurrentMaxStockValue. Only the setter writes it, and it widens narrow
        /// ranges first, so the stored value can differ from the one assigned.
        /// </summary>
        float currentMaxStockValue;
        /// <summary>
        /// Loaded days, each with its own minute list. Index 0 is the newest day and larger indexes
        /// are older: a Current load reverses the incoming data, and DrawRealtimeData inserts a new
        /// day at 0. The drawing loops show indexes ScreenFirstIndex-1 down to 0, so
        /// ScreenFirstIndex is the number of visible days.
        /// </summary>
        List<TimeSharingBaseInfo> WholeTimeSharingInfos { get; set; }
        /// <summary>
        /// 当前股票的分时详情数据。
        /// </summary>
        Dictionary<int, List<TimeSharingSpot>> timeSharingSpots;
        #endregion

        #region 属性
        /// <summary>
        /// 成员实例化。
        /// </summary>
        Dictionary<int, List<TimeSharingSpot>> TimeSharingSpots
        {
            // Created on first access, so callers never see null. Its keys are the same 0-based
            // day indexes as WholeTimeSharingInfos, and DrawTimeSharingChartAndAverageLine
            // rebuilds it on every full draw.
            get { return timeSharingSpots ?? (timeSharingSpots = new Dictionary<int, List<TimeSharingSpot>>()); }
        }
        /// <summary>
        /// 当前分时数据上下限值。
        /// </summary>
        TimeSharingState CurrentState { get; set; }
        /// <summary>
        /// 获取或设置坐标系的底部位置。
        /// </summary>
        double TimeSharingChartBottom { get; set; }
        /// <summary>
        /// 当前股票的实时分时行情数据。
        /// </summary>
        public List<object> RealtimeDataList { get; set; }
        /// <summary>
        /// 获取或设置坐标系的底部位置。
        /// </summary>
        public double ChartBottom { get; set; }
        /// <summary>
        /// 当前分时图中价格坐标的最大值。
        /// </summary>
        float CurrentMaxStockValue
        {
            get
            {
                return currentMaxStockValue;
            }
            set
            {
                // The reference price is the previous close of the oldest visible day. It is drawn
                // at the vertical middle of the price area, so the top price given here also fixes
                // the bottom as its mirror image.
                float max = value;
                int screenFirstIndex = CurrentState.ScreenFirstIndex;
                float lastClosedPrice = GetTimeSharingByIndex(screenFirstIndex - 1).LastClosedPrice;
                // Only a top less than 3 percent above the reference close is widened. For
                // example, close 10 with top 10.5 is a 5 percent rise and stays at 10.5.
                if (((max - lastClosedPrice) / lastClosedPrice * 100f < 3f))
                {
                    //解决开盘后一分钟上下限差距过大，导致均线和分时线混乱的问题。
                    if (Math.Abs(max - lastClosedPrice) < 0.1)
                    {
                        // A gap under 0.1 is replaced by a fixed 3 percent range. For example,
                        // close 10 with top 10.05 becomes 10.3.
                        max = 3f * lastClosedPrice / 100f + lastClosedPrice;
                    }
                    else
                    {
                        // A larger gap is stretched by 4.5/4 = 1.125, leaving headroom above the
                        // highest price. For example, close 10 with top 10.2 becomes 10.225.
                        max = (max - lastClosedPrice) * 4.5f / 4f + lastClosedPrice;
                    }
                }
                // ChangeYText, ConvertPointToIndex, ConvertIndexToPoint and the line drawing all
                // scale by this value, so it must be set before any of them run.
                currentMaxStockValue = max;
            }
        }
        /// <summary>
        /// 当前分时图中成交量坐标的最大值(单位是手)。
        /// </summary>
        long CurrentMaxVolumeValue { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数。
        /// </summary>
       public DrawingTimeSharingChart(DrawingCanvas canvas)
        {
            CurrentDrawingType = DrawingType.TimeSharingChart;
            CurrentDrawingCanvas = canvas;
            WholeTimeSharingInfos = new List<TimeSharingBaseInfo>();
            CurrentDrawingCoordinates = new DrawingCoordinates();
            // The price area runs from y 8 down to this bottom, which is ten coordinate line spans
            // lower. The strip between this bottom and y 243 holds the volume bars.
            TimeSharingChartBottom = CurrentDrawingCoordinates.TimeSharingLineSpan * 10 + 8;
            // Public copy of the price-area bottom, set once here.
            ChartBottom = TimeSharingChartBottom;
            RealtimeDataList = new List<object>();
            // OperateCanvas is passed to the queue as its handler for drawing operations.
            DrawingOperationQueue = new DrawingOperationQueue(OperateCanvas);
        }
        #endregion


        #region 重绘分时图
        /// <summary>
        /// 绘制画布图形。
        /// </summary>
        /// <param name="operationState">操作状态。</param>
        void OperateCanvas(OperateCanvasState operationState)
        {
            // The canvas can carry operations for other chart types; only time-sharing operations
            // are handled here.
            if (operationState.DrawingType != DrawingType.TimeSharingChart)
            {
                return;
            }
            // BeginInvoke posts the work to the canvas Dispatcher, so it runs later on the canvas
            // thread and this method returns at once. Exceptions inside the lambda are logged by
            // its own catch and never reach the caller.
            CurrentDrawingCanvas.Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        TimeSharingState state = operationState.TimeSharingState;
                        SynchronizationStateBase syn;
                        switch (operationState.Operation)
                        {
                            case DrawingOperation.DrawChart:
                                {
                                    DrawChart(operationState.GraphicsOperation, state);
                                    // Only when the operation asks for it are its state changes
                                    // merged into the canvas synchronization state and broadcast
                                    // with SendSynchronousData.
                                    if (!operationState.NeedSendSynchronousData)
                                    {
                                        break;
                                    }
                                    syn = CurrentDrawingCanvas.SynchronizationState;
                                    foreach (var item in operationState.TimeSharingState.Changes)
                                    {
                                        syn.UpdateChanges(item, false);
                                    }
                                    CurrentDrawingCanvas.SendSynchronousData(syn);
                                }
                                break;
                            case DrawingOperation.AddItems:
                                {
                                    // Canvas state is read before the merge. Its PrepareToShowDays
                                    // was set by ZoomGraphics when a zoom-out needed more days
                                    // than were loaded.
                                    TimeSharingState currentState = (TimeSharingState)CurrentDrawingCanvas.SynchronizationState;
                                    // Adds the incoming days at the Left position and reports how
                                    // many new days arrived. A count of zero leaves the canvas
                                    // untouched.
                                    syn = UpdataTimeSharingData(state, DataPosition.Left, out int count);
                                    if (count == 0)
                                    {
                                        break;
                                    }
                                    // A pending zoom-out wants more days than the total now held.
                                    // The chart is redrawn from the incoming state, and the canvas
                                    // state written by DrawChart is broadcast with both a jump and
                                    // a zoom change.
                                    if (currentState.PrepareToShowDays > currentState.TotalCount)
                                    {
                                        DrawChart(OperateGraphicsType.Redraw, state);
                                        syn = CurrentDrawingCanvas.SynchronizationState;
                                        syn.UpdateChanges(ChartChangeMode.JumpToDateTime);
                                        syn.UpdateChanges(ChartChangeMode.Zoom, false);
                                        CurrentDrawingCanvas.SendSynchronousData(syn);
                                        break;
                                    }
                                    // Otherwise the updated incoming state becomes the canvas
                                    // state and only a date jump is broadcast.
                                    CurrentDrawingCanvas.SynchronizationState = syn;
                                    syn.UpdateChanges(ChartChangeMode.JumpToDateTime);
                                    CurrentDrawingCanvas.SendSynchronousData(syn);
                                }
                                break;
                            case DrawingOperation.Zoom:
                                // ZoomGraphics adds or removes one visible day depending on the
                                // mode.
                                ZoomGraphics(operationState.ScaleMode);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetLogger.GetInstance.Logger.Error("绘制图形时，出现错误：" + ex.Message);
                    }
                }));
        }
        /// <summary>
        /// 数据初始化。
        /// </summary>
        public void InitData()
        {
            // Forgets every loaded day and cached minute. DrawChart calls this before reloading
            // under the InitData flag.
            WholeTimeSharingInfos.Clear();
            TimeSharingSpots.Clear();
        }
        /// <summary>
        /// 绘制画布的初始化。
        /// </summary>
        /// <param name="state">状态信息。</param>
        public void InitCanvas(SynchronizationStateBase state)
        {
            // CurrentState must be set first, because ChangeXText and ChangeYText read
            // ScreenFirstIndex from it.
            CurrentState = (TimeSharingState)state;
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.All, false);
            // Draws only the empty frame and its labels. No lines or minute spots are built, so
            // crosshair lookups find nothing until DrawChart runs.
            CurrentDrawingCoordinates.DrawTimeSharingCoordinate(CurrentDrawingCanvas);
            ChangeXText();
            ChangeYText();
            CurrentDrawingCanvas.RefreshClip();
        }
        /// <summary>
        /// 获取快照数据。
        /// </summary>
        /// <param name="timestamp">时间戳。</param>
        /// <returns>时间戳。</returns>
        public long GetSnapshotData(long timestamp)
        {
            return 0;
        }
        /// <summary>
        /// 绘制分时图。
        /// </summary>
        /// <param name="operation">分时图操作类型。</param>
        /// <param name="state">状态信息。</param>
        public void DrawChart(OperateGraphicsType operation, object state, bool isSynchronized = true)
        {
            // A state of any other type is ignored without drawing or logging.
            if (!(state is TimeSharingState))
            {
                return;
            }
            TimeSharingState newState = (TimeSharingState)state;
            try
            {
                // A UserPaint operation replaces only the user-painted graphics. The rest of the
                // chart, CurrentState and the minute cache stay as they were.
                if (operation == OperateGraphicsType.UserPaint)
                {
                    HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.UserPaint, false);
                    DrawUserPaintedGraphics(newState);
                }
                else
                {
                    // Any other operation clears everything and rebuilds the whole chart from the
                    // coordinate frame up.
                    HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.All, false);
                    CurrentDrawingCoordinates.DrawTimeSharingCoordinate(CurrentDrawingCanvas);
                    // HasFlag is used here, so InitData combined with other flags also reloads the
                    // data.
                    if (operation.HasFlag(OperateGraphicsType.InitData))
                    {
                        InitData();
                        // The Current position reverses the data into newest-first order. For
                        // non-synchronous states it also resets the view to a single day.
                        newState = UpdataTimeSharingData(newState, DataPosition.Current, out int temp);
                    }
                    // The order below matters. CurrentState is needed by
                    // UpdateCurrentTimeSharingMax, which reads ScreenFirstIndex. The maxima must
                    // exist before ChangeYText and the lines scale by them. GetMaxVolume, called
                    // inside the maxima step, fills the per-minute Volume and Turnover that the
                    // lines read. The lines fill the spot cache that DrawCrossLine needs.
                    CurrentState = newState;
                    UpdateCurrentTimeSharingMax();
                    ChangeXText();
                    ChangeYText();
                    DrawUserPaintedGraphics(newState);
                    DrawTimeSharingChartAndAverageLine();
                    DrawCrossLine();
                    DrawTimeSharingMarkText(0);
                }
                CurrentDrawingCanvas.SynchronizationState = newState;
                // Exact equality, unlike the HasFlag test above, so the current canvas operation
                // is cancelled only for a plain InitData draw.
                if (operation == OperateGraphicsType.InitData)
                {
                    CurrentDrawingCanvas.CancelCurrentOperation();
                }
                // One refresh covers all graphics added above; the crosshair redraw inside passes
                // false so it does not refresh on its own.
                CurrentDrawingCanvas.RefreshClip();
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("绘制分时图时发生错误：" + ex.Message);
            }
        }
        /// <summary>
        /// 绘制实时数据。
        /// </summary>
        /// <param name="realtimeData">实时数据。</param>
        public void DrawRealtimeData(object realtimeData)
        {
            // The update is a day-level info whose DetailList must hold at least one minute, and
            // only its first entry is merged. With an empty DetailList the indexing below throws,
            // and the catch logs it.
            TimeSharingBaseInfo realtimeInfo = realtimeData as TimeSharingBaseInfo;
            if (realtimeInfo == null)
            {
                return;
            }
            try
            {
                // Changes are made on a new list, but the day objects inside it are shared, so
                // edits to lastInfo land on the same instance the field already holds.
                var temp = new List<TimeSharingBaseInfo>(WholeTimeSharingInfos);
                // With no days loaded, the update itself becomes the only day and is then merged
                // with itself below.
                if (temp.Count < 1)
                {
                    temp.Add(realtimeInfo);
                }
                //1.更改之前的数据
                var lastInfo = temp[0];
                // An empty day is seeded with the update's minute so that the last-entry lookup
                // below has an element to read.
                if (lastInfo.DetailList.Count == 0)
                {
                    lastInfo.DetailList.Add(realtimeInfo.DetailList[0]);
                }
                //根据时间戳中的小时数相互减相差超过 10 小时则表示新开一天
                double timeDiff = Time.UnixLongToDateTime(realtimeInfo.Timestamp).Subtract(Time.UnixLongToDateTime(lastInfo.Timestamp)).TotalHours;
                if (timeDiff > 10)
                {
                    temp.Insert(0, realtimeInfo);
                }
                else
                {
                    long lastRealtimeTimestamp = lastInfo.DetailList[lastInfo.DetailList.Count - 1].Timestamp;
                    long timestamp = realtimeInfo.DetailList[0].Timestamp;
                    // If the update has the same minute timestamp as the last stored minute, it
                    // replaces that minute. A later minute is appended. An earlier minute is
                    // dropped and leaves the minute list unchanged.
                    if (lastRealtimeTimestamp == timestamp)
                    {
                        lastInfo.DetailList[lastInfo.DetailList.Count - 1] = realtimeInfo.DetailList[0];
                    }
                    else if (lastRealtimeTimestamp < timestamp)
                    {
                        lastInfo.DetailList.Add(realtimeInfo.DetailList[0]);
                    }
                    // Day-level close, high and low always take the update's values. The day's
                    // timestamp moves up to the update's, so its trading minutes reach the new one.
                    lastInfo.Timestamp = Math.Max(lastInfo.Timestamp, realtimeInfo.Timestamp);
                    lastInfo.LastClosedPrice = realtimeInfo.LastClosedPrice;
                    lastInfo.HighPrice = realtimeInfo.HighPrice;
                    lastInfo.LowPrice = realtimeInfo.LowPrice;
                }
                // The merged list is stored both on the field and on the canvas state's Data
                // before the redraw reads them.
                WholeTimeSharingInfos = temp;
                ((TimeSharingState)CurrentDrawingCanvas.SynchronizationState).Data = temp;
                DrawChart(OperateGraphicsType.Redraw, CurrentDrawingCanvas.SynchronizationState);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the chart keeps whatever it last drew.
                Log4NetLogger.GetInstance.Logger.Error("接收K线的快照数据时，发生错误：" + ex.Message);
            }
        }
        #endregion

        #region 十字光标相关
        /// <summary>
        /// 从指定的坐标点出发绘制十字光标。
        /// </summary>
        /// <param name="point">绘制十字光标的坐标点。</param>
        public void DrawCrossLine(Point point, bool needRefresh = false)
        {
            // Builds a fresh crosshair at a point: it finds the minute under the pointer, snaps
            // the vertical line to it, and adds the two lines and three labels to the canvas.
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            int sectionIndex, valueIndex;
            TimeSharingSpot spot;
            PointToIndex indexValue;
            try
            {
                // Pointer height is read with price scaling inside the main area and volume
                // scaling below it. The day and minute come back 1-based and are limited to loaded
                // minutes.
                indexValue = ConvertPointToIndex(point, IsInMainChartArea(point));
                sectionIndex = indexValue.IndexOfSection;
                valueIndex = indexValue.XIndex;
                spot = GetTimeSharingSpotByIndex(sectionIndex - 1, valueIndex - 1);
            }
            catch (Exception)
            {
                // Any failure while mapping the point ends the call without drawing anything.
                return;
            }
            // The vertical line snaps to the centre of the minute cell. It never goes left of the
            // plot's left edge at 17.
            point.X = spot.Position.X;
            if (point.X < 17)
            {
                point.X = 17;
            }
            float previousClose = GetTimeSharingByIndex(screenFirstIndex - 1).LastClosedPrice;
            // The label shows the value at the pointer's height, not the minute's price. The
            // percent is measured against the oldest visible day's previous close; for example,
            // 10.2 against 10 gives 0.02, which P2 formats as a two-decimal percent.
            float spotValue = indexValue.YPriceValue;
            //垂直坐标线显示的信息。
            string valueText = CommonFuntions.TrimDecimal(spotValue).ToString();
            string percentText = string.Format("{0:P2}", (spotValue - previousClose) / previousClose);
            //水平坐标线显示的信息。
            string dateTime = Time.GetDateTimeString(spot.Timestamp);
            // The crosshair object is reused. It keeps the day and minute so that DrawCrossLine()
            // can rebuild it after a redraw.
            if (CurrentCrossLine == null)
            {
                CurrentCrossLine = new CrossLine();
            }

            // Both lines span the whole plot rectangle, 17 to 317 across and 8 to 243 down, so
            // they cross the volume area too.
            GraphicsLine horizontal = new GraphicsLine(new Point(17, point.Y), new Point(317, point.Y), 1, DrawingDefines.CrossLineColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Cross };
            GraphicsLine vertical = new GraphicsLine(new Point(point.X, 8), new Point(point.X, 243), 1, DrawingDefines.CrossLineColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Cross };
            CurrentCrossLine.HorizontalLine = horizontal;
            CurrentCrossLine.VerticalLine = vertical;
            CurrentCrossLine.CenterPoint = point;
            CurrentCrossLine.Day = sectionIndex;
            CurrentCrossLine.Index = valueIndex;
            CurrentDrawingCanvas.GraphicsList.Add(horizontal);
            CurrentDrawingCanvas.GraphicsList.Add(vertical);
            crossText = null;
            GraphicsText valueGraphicsText = new GraphicsText(valueText, 1, point.Y - 3, 16, point.Y + 10 - 6,
                DrawingDefines.TextFontForeground, 4.3, CurrentDrawingCanvas.TextFontFamilyName,
                FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Cross };
            // The value label is right-aligned against the left edge at 17, the percent label is
            // left-aligned at 317, and the date is centred under the vertical line in the strip
            // from y 244 to 254.
            valueGraphicsText.AlignToRight(17);
            GraphicsText percentGraphicsText = new GraphicsText(percentText, 317, point.Y - 3, 329, point.Y + 10 - 6,
                DrawingDefines.TextFontForeground, 4.3, CurrentDrawingCanvas.TextFontFamilyName,
                FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Cross };
            percentGraphicsText.AlignToLeft(317);
            double dateTextTextTopOffset = 244;
            double dateTextTextBottomOffset = dateTextTextTopOffset + 10;
            GraphicsText dateGraphicsText = new GraphicsText(dateTime, point.X, dateTextTextTopOffset, point.X + 10, dateTextTextBottomOffset,
                DrawingDefines.TextFontForeground, 4.3, CurrentDrawingCanvas.TextFontFamilyName,
                FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Cross };
            dateGraphicsText.AlignToHorizontalCenter(point.X, 0, true);
            // The labels are kept so MoveCrossLine can change their text and position in place
            // instead of creating new graphics.
            crossText = Tuple.Create(valueGraphicsText, percentGraphicsText, dateGraphicsText);
            CurrentDrawingCanvas.GraphicsList.Add(valueGraphicsText);
            CurrentDrawingCanvas.GraphicsList.Add(percentGraphicsText);
            CurrentDrawingCanvas.GraphicsList.Add(dateGraphicsText);
            DrawTimeSharingMarkText(0);
            DrawSideMarketDetailData();
            // DrawCrossLine() passes false because DrawChart refreshes once after the whole
            // redraw. The keyboard path passes true.
            if (needRefresh)
            {
                CurrentDrawingCanvas.RefreshClip();
            }
        }
        /// <summary>
        /// 按当前十字光标的位置重新绘制十字光标。
        /// </summary>
        void DrawCrossLine()
        {
            // With no crosshair on screen, a redraw leaves it off.
            if (CurrentCrossLine == null)
            {
                return;
            }
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            try
            {
                bool isOutOfScreen = false;
                int day = CurrentCrossLine.Day;
                int index = CurrentCrossLine.Index;
                // After a zoom-in, the stored day number can exceed the visible day count. The
                // crosshair then moves to the first minute of the oldest visible day and takes
                // that minute's X. For example, day 3 with two visible days becomes day 2, minute
                // 1.
                if (day > screenFirstIndex)
                {
                    day = screenFirstIndex;
                    index = 1;
                    isOutOfScreen = true;
                }
                // The stored minute is cut back to the day's current length. For example, minute
                // 200 on a day that now holds 150 minutes becomes 150.
                int length = GetTimeSharingSpotLengthByDay(day - 1);
                if (length < index)
                {
                    index = length;
                }
                // A zero minute index moves to the next day number.
                if (index == 0)
                {
                    day++;
                    index = length;
                }
                TimeSharingSpot spot = GetTimeSharingSpotByIndex(day - 1, index - 1);
                Point centerPoint = CurrentCrossLine.CenterPoint;
                // Only an out-of-screen crosshair takes the spot's X. Otherwise the stored centre
                // is reused and DrawCrossLine(Point) snaps it to the minute again.
                if (isOutOfScreen)
                {
                    centerPoint.X = spot.Position.X;
                }
                DrawCrossLine(centerPoint, false);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 移动十字光标。
        /// </summary>
        /// <param name="point">移动十字光标的点。</param>
        public void MoveCrossLine(Point point)
        {
            // inRegion latches whether the last handled move was inside the plot. The first move
            // outside is clamped to the edge once, and later outside moves are ignored until the
            // pointer comes back in.
            if (IsInValidRegion(point))
            {
                inRegion = true;
            }
            else if (inRegion)
            {
                inRegion = false;
                point = GetEdgePoint(point);
            }
            else
            {
                return;
            }
            // Finding an actual spot keeps the pair on a loaded day and within its loaded minutes.
            var pair = GetTimeSharingSpotIndexPair(point.X, true);
            int valueIndex = pair.Item2;
            var spot = GetTimeSharingSpotByIndex(pair.Item1 - 1, valueIndex - 1);
            point.X = spot.Position.X;
            if (point.X < 17)
            {
                point.X = 17;
            }
            // The labels in crossText are updated in place, so a crosshair must already have been
            // drawn by DrawCrossLine(Point). The keyboard path calls this method only in that
            // case.
            if (CurrentCrossLine != null)
            {
                // Move takes offsets, so each one is computed from the line's current Start or End
                // and the target point.
                CurrentCrossLine.HorizontalLine.Move(0, point.Y - CurrentCrossLine.HorizontalLine.Start.Y);
                CurrentCrossLine.HorizontalLine.Move(0, point.Y - CurrentCrossLine.HorizontalLine.End.Y);
                CurrentCrossLine.VerticalLine.Move(point.X - CurrentCrossLine.VerticalLine.Start.X, 0);
                CurrentCrossLine.VerticalLine.Move(point.X - CurrentCrossLine.VerticalLine.End.X, 0);
                CurrentCrossLine.CenterPoint = point;
                // Stored 1-based day and minute let the keyboard and redraw paths continue from
                // here.
                CurrentCrossLine.Day = pair.Item1;
                CurrentCrossLine.Index = pair.Item2;
            }
            string dateTime = Time.GetDateTimeString(spot.Timestamp);
            bool isInMainChart = IsInMainChartArea(point);
            var indexValue = ConvertPointToIndex(point, isInMainChart);
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            float previousClose = GetTimeSharingByIndex(screenFirstIndex - 1).LastClosedPrice;
            //垂直坐标线显示的信息。
            float currentValue = indexValue == null ? spot.LastValue : indexValue.YPriceValue;
            string valueText = CommonFuntions.TrimDecimal(currentValue).ToString();
            string percentText = string.Format("{0:P2}", (currentValue - previousClose) / previousClose);
            crossText.Item1.Text = valueText;
            // In the main area the right label shows the percent. In the volume area it repeats
            // the value shown on the left.
            crossText.Item2.Text = isInMainChart ? percentText : valueText;
            crossText.Item3.Text = dateTime;
            // Labels are moved so that their top sits 3 above the pointer, the same offset used
            // when they were created.
            crossText.Item1.Move(0, point.Y - crossText.Item1.Top - 3);
            crossText.Item2.Move(0, point.Y - crossText.Item2.Top - 3);
            crossText.Item1.AlignToRight(17);
            crossText.Item2.AlignToLeft(317);
            crossText.Item3.AlignToHorizontalCenter(point.X, 0, true);
            DrawTimeSharingMarkText(0);
            ChangeSideMarketDetail(point);
        }
        /// <summary>
        /// 利用键盘移动十字光标。
        /// </summary>
        /// <param name="steps">步长。</param>
        /// <param name="mousePoint">当前鼠标的位置。</param>
        /// <param name="isAllowedOperateChart">是否允许操作图表。</param>
        public void MoveCrossLineByKeyboard(int steps, Point mousePoint, bool isAllowedOperateChart)
        {
            Tuple<int, int> previousSpot;
            if (CurrentCrossLine == null)
            {
                //获取指向的元素索引
                double xMousePos = mousePoint.X;
                // Without a crosshair, the start is taken from the mouse X clamped into the plot's
                // horizontal range, 17 to 317.
                if (xMousePos > 317)
                {
                    xMousePos = 317;
                }
                else if (xMousePos < 17)
                {
                    xMousePos = 17;
                }
                previousSpot = GetTimeSharingSpotIndexPair(xMousePos, true);
                // Minute index 0 means no loaded day lies around the pointer, so no crosshair
                // appears.
                if (previousSpot.Item2 == 0)
                {
                    return;
                }
            }
            else
            {
                // With a crosshair on screen, stepping starts from its stored day and minute.
                previousSpot = Tuple.Create(CurrentCrossLine.Day, CurrentCrossLine.Index);
            }
            var nextSpot = GetTimeSharingSpotAfterShifting(previousSpot, steps);
            var spot = GetTimeSharingSpotByIndex(nextSpot.Item1 - 1, nextSpot.Item2 - 1);
            if (CurrentCrossLine == null)
            {
                // The first key press draws a crosshair at the target minute's centre and
                // refreshes. Later presses move the existing one.
                DrawCrossLine(spot.Position, true);
            }
            else
            {
                MoveCrossLine(spot.Position);
            }
        }
        /// <summary>
        /// 清除十字光标。
        /// </summary>
        public void ClearCrossLine()
        {
            // Dropping both references makes DrawCrossLine() skip the crosshair on the next
            // redraw.
            CurrentCrossLine = null;
            crossText = null;
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.Cross, false);
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.SideMarketDetailData, false);
            DrawTimeSharingMarkText(0);
            CurrentDrawingCanvas.RefreshClip();
        }
        /// <summary>
        /// 点位置是否在有效的鼠标操作的区域内。
        /// </summary>
        /// <param name="point">点位置。</param>
        /// <returns>是否是有效的区域。</returns>
        public bool IsInValidRegion(Point point)
        {
            // The bounds are inclusive: the plot rectangle from x 17 to 317 and y 8 to 243,
            // covering both the price and volume areas.
            bool result = point.Y >= 8 && point.Y <= 243 &&
                    point.X >= 17 && point.X <= 317;
            return result;
        }
        #endregion
        #region 拖动移动分时图图形
        /// <summary>
        /// 移动图形。
        /// </summary>
        /// <param name="span">移动距离。</param>
        public void MoveGraphics(double span)
        {
        }
        /// <summary>
        /// 缩放图形。
        /// </summary>
        /// <param name="mode">缩放模式。</param>
        public void ZoomGraphics(ScaleMode mode)
        {
            // ScaleMode.None changes nothing.
            if (mode == ScaleMode.None)
            {
                return;
            }
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            // ZoomOut shows one more day and ZoomIn one fewer; for example, three visible days
            // become four or two.
            if (mode == ScaleMode.ZoomOut)
            {
                screenFirstIndex += 1;
            }
            else
            {
                screenFirstIndex -= 1;
            }
            var state = CurrentDrawingCanvas.SynchronizationState;
            // If enough days are loaded, the new count is applied. A count of zero is ignored, so
            // at least one day stays visible.
            if (WholeTimeSharingInfos.Count >= screenFirstIndex)
            {
                if (screenFirstIndex != 0)
                {
                    // The canvas state gets the new day count and the timestamp of the new oldest
                    // visible day. The Zoom change is broadcast before the chart is redrawn.
                    state.ScreenFirstIndex = screenFirstIndex;
                    state.ScreenFirstDateTime = GetTimeSharingByIndex(screenFirstIndex - 1).Timestamp;
                    state.UpdateChanges(ChartChangeMode.Zoom);
                    CurrentDrawingCanvas.SendSynchronousData(state);
                    DrawChart(OperateGraphicsType.Redraw, state);
                }
            }
            else
            {
                ((TimeSharingState)CurrentDrawingCanvas.SynchronizationState).PrepareToShowDays = screenFirstIndex;
                // Not enough days are loaded, so the wanted count is recorded and more data is
                // requested. The AddItems branch of OperateCanvas finishes the zoom when the data
                // arrives.
                OnRerequestDataHandler();
            }
        }
        #endregion
        #region 帮助方法
        /// <summary>
        /// 得到距离元素最近的点。
        /// </summary>
        /// <param name="originalPoint">原始点。</param>
        /// <param name="actualPoint">实际点。</param>
        /// <returns>距离元素最近的点。</returns>
        public bool GetNearestElementPoint(Point originalPoint, out Point actualPoint, bool isActualKLine = false)
        {
            // Snaps X to the centre of a minute cell and leaves Y unchanged. Returns true in every
            // case.
            actualPoint = originalPoint;
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            // Width of one minute: 300 pixels divided by the visible days and by 242 minutes. For
            // one day this is about 1.2397.
            double singleSpotSpan = 300.0 / screenFirstIndex / 242.0;
            int spotIndex;
            if (originalPoint.X >= 17)
            {
                // Ceiling is applied to the offset before the division. For example, with one day
                // and X = 20: ceil(3) = 3, 3 / 1.2397 is 2.42, truncated to 2, so X becomes 1.2397
                // × 1.5 + 17 ≈ 18.86.
                spotIndex = (int)(Math.Ceiling(originalPoint.X - 17) / singleSpotSpan);
                actualPoint.X = singleSpotSpan * (spotIndex - 0.5) + 17;
            }
            else
            {
                // Left of 17, the offset is floored. For example, X = 15: floor(-2) / 1.2397 is
                // -1.61, which the int cast truncates to -1, so X becomes 17 - 0.62 ≈ 16.38.
                spotIndex = (int)(Math.Floor(originalPoint.X - 17) / singleSpotSpan);
                actualPoint.X = singleSpotSpan * (spotIndex + 0.5) + 17;
            }
            return true;
        }
        /// <summary>
        /// 将坐标点转化到分时图的索引对。
        /// </summary>
        /// <param name="p">坐标点。</param>
        /// <returns>分时图的索引对。</returns>
        public PointToIndex ConvertPointToIndex(Point p)
        {
            // The public form uses main-area price scaling and does not look for an actual spot,
            // so the returned day and minute may point where no data is loaded.
            return ConvertPointToIndex(p, true, false);
        }
        /// <summary>
        /// 将坐标点转化到分时图的索引对及对应的数值。
        /// </summary>
        /// <param name="p">坐标点。</param>
        /// <param name="isInChartArea">是否在主图区域内。</param>
        /// <param name="isActualSpot">是否取实际存在的分时元素。</param>
        /// <returns>分时图的索引对及对应的数值。</returns>
        PointToIndex ConvertPointToIndex(Point p, bool isInChartArea, bool isActualSpot = true)
        {
            // Inverse of ConvertIndexToPoint for price values.
            PointToIndex indexValue = new PointToIndex();
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            var pair = GetTimeSharingSpotIndexPair(p.X, isActualSpot);
            indexValue.IndexOfSection = pair.Item1;
            indexValue.XIndex = pair.Item2;
            float previousClose = GetTimeSharingByIndex(screenFirstIndex - 1).LastClosedPrice;
            // The middle of the price area is where the oldest visible day's previous close is
            // drawn.
            double previousClosePos = (TimeSharingChartBottom + 8) / 2;
            double value;
            if (isInChartArea)
            {
                // Linear price scale: y 8 gives CurrentMaxStockValue and the middle gives the
                // close. For example, with close 10 and top 10.5, a point halfway between 8 and
                // the middle reads 10.25.
                value = (p.Y - previousClosePos) * (CurrentMaxStockValue - previousClose) / (8 - previousClosePos) + previousClose;
            }
            else
            {
                // Volume scale: y 243 gives 0 and TimeSharingChartBottom gives
                // CurrentMaxVolumeValue / 100, the same units as the volume axis labels.
                value = (p.Y - 243) * CurrentMaxVolumeValue / 100.0 / (TimeSharingChartBottom - 243);
            }
            indexValue.YPriceValue = CommonFuntions.TrimDecimal((float)value);
            return indexValue;
        }
        /// <summary>
        /// 更新当前的分时数据。
        /// </summary>
        /// <param name="state">包含更新数据的状态信息。</param>
        /// <param name="position">添加的数据位置。</param>
        /// <returns>更新后的状态信息。</returns>
        TimeSharingState UpdataTimeSharingData(TimeSharingState state, DataPosition position, out int count)
        {
            count = 0;
            List<TimeSharingBaseInfo> data = state.Data;
            // Null or empty data returns the state unchanged with a count of 0.
            if (data == null || data.Count == 0)
            {
                return state;
            }
            foreach (var info in data)
            {
                // Each day's Detail JSON becomes its DetailList, replacing any list the info
                // already held. A null result becomes an empty list.
                info.DetailList = HandleJson.DeserializeJson<List<TimeSharingDetail>>(info.Detail) ?? new List<TimeSharingDetail>();
            }
            int previousCount = WholeTimeSharingInfos.Count;
            switch (position)
            {
                case DataPosition.Left:
                    // Left combines the incoming days with the loaded ones through
                    // ConcatTimeSharingArray.
                    WholeTimeSharingInfos = data.ConcatTimeSharingArray(WholeTimeSharingInfos).ToList();
                    break;
                case DataPosition.Current:
                    // Reverse works in place, so the state's own Data list also ends up newest
                    // first.
                    data.Reverse();
                    WholeTimeSharingInfos = data.ToList();
                    break;
            }
            int nowCount = WholeTimeSharingInfos.Count;
            // The count is how much the loaded list grew, never below 0.
            count = nowCount - previousCount;
            if (count < 0)
            {
                count = 0;
            }
            
            // Only non-synchronous states get their date range and total count updated here.
            if (!state.IsSynchronous)
            {
                // EndDateTime comes from index 0, the newest day. StartDateTime comes from the
                // last index, the oldest day.
                state.EndDateTime = GetTimeSharingByIndex(0).Timestamp;
                state.StartDateTime = GetTimeSharingByIndex(nowCount - 1).Timestamp;
                state.TotalCount += count;
                switch (position)
                {
                    case DataPosition.Left:
                        break;
                    case DataPosition.Current:
                        // A fresh load shows a single day, the newest.
                        state.ScreenFirstDateTime = GetTimeSharingByIndex(0).Timestamp;
                        state.ScreenFirstIndex = 1;
                        break;
                }
            }
            return state;
        }
        /// <summary>
        /// 数据点转化为坐标点。
        /// </summary>
        /// <param name="indexValue">数据点。</param>
        /// <returns>坐标点。</returns>
        protected override Point ConvertIndexToPoint(PointToIndex indexValue)
        {
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            // Same minute width as in GetTimeSharingSpotIndexPair, so that the two stay inverse
            // mappings.
            double singleSpotSpan = 300.0 / screenFirstIndex / 242.0;
            float previousClose = GetTimeSharingByIndex(screenFirstIndex - 1).LastClosedPrice;
            double previousClosePos = (TimeSharingChartBottom + 8) / 2;
            // IndexOfSection is 1-based, with 1 the newest day; XIndex is the 1-based minute. For
            // example, with two visible days, day 2 minute 1 lands at 17 + span/2 ≈ 17.31, and day
            // 1 minute 1 at 167.31. Y reverses the price scale used in ConvertPointToIndex.
            Point spot = new Point()
            {
                X = singleSpotSpan * (indexValue.XIndex + (screenFirstIndex - indexValue.IndexOfSection) * 242) + 17 - singleSpotSpan / 2,
                Y = ((indexValue.YPriceValue - previousClose) * (8 - previousClosePos) / (CurrentMaxStockValue - previousClose) + previousClosePos)
            };
            return spot;
        }
        /// <summary>
        /// 得到接近顶部或低部的点。
        /// </summary>
        /// <param name="p">必须在坐标系中的点。</param>
        /// <returns>接近顶部或底部的点。</returns>
        private Point GetEdgePoint(Point p)
        {
            // Clamps each axis into the plot rectangle, 17 to 317 across and 8 to 243 down.
            Point result = p;
            if (p.X < 17)
            {
                result.X = 17;
            }
            else if (p.X > 317)
            {
                result.X = 317;
            }
            if (p.Y < 8)
            {
                result.Y = 8;
            }
            else if (p.Y > 243)
            {
                result.Y = 243;
            }
            return result;
        }
        /// <summary>
        /// 根据索引获取分时数组的 Timestamp 值。
        /// </summary>
        /// <param name="index">索引值。</param>
        /// <returns>分时数组的 Timestamp 值。</returns>
        TimeSharingBaseInfo GetTimeSharingByIndex(int index)
        {
            // An index past the end returns the last and oldest day. An empty list, or a negative
            // index that throws inside the try, returns a new empty info, so callers read default
            // values instead of failing.
            try
            {
                int count = WholeTimeSharingInfos.Count;
                if (count == 0)
                {
                    return new TimeSharingBaseInfo();
                }
                if (index > count - 1)
                {
                    return WholeTimeSharingInfos[count - 1];
                }
                else
                {
                    return WholeTimeSharingInfos[index];
                }
            }
            catch (Exception)
            {
                return new TimeSharingBaseInfo();
            }
        }
        /// <summary>
        /// 根据索引获取分时详情数据。
        /// </summary>
        /// <param name="index">索引值。</param>
        /// <returns>分时数据。</returns>
        TimeSharingSpot GetTimeSharingSpotByIndex(int day, int index)
        {
            // Both indexes are 0-based. A minute past the day's length, or a day with no entry,
            // returns a new empty spot.
            if (index < GetTimeSharingSpotLengthByDay(day))
            {
                return TimeSharingSpots[day][index];
            }
            else
            {
                return new TimeSharingSpot();
            }
        }
        /// <summary>
        /// 获取相应id的分时元素的数量。
        /// </summary>
        /// <param name="day">要查的天的id。</param>
        /// <returns>相应id的分时元素的数量。</returns>
        int GetTimeSharingSpotLengthByDay(int day)
        {
            int length = 0;
            // A day with no cached minutes counts as length 0.
            if (TimeSharingSpots.TryGetValue(day, out var temp))
            {
                length = temp.Count;
            }
            return length;
        }
        /// <summary>
        /// 根据X轴坐标返回相应分钟的索引对(天索引，分钟索引)。分钟索引－1表示此处无数据。
        /// </summary>
        /// <param name="xPosition">X轴坐标</param>
        /// <returns>相应分钟的索引对(天索引，分钟索引)</returns>
        private Tuple<int, int> GetTimeSharingSpotIndexPair(double xPosition, bool isActualSpot = false)
        {
            // Returns a 1-based day, with 1 the newest visible day, and a 1-based minute. Callers
            // subtract 1 from each before reading TimeSharingSpots.
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            double singleSpotSpan = 300.0 / screenFirstIndex / 242.0;
            //pos表示相对于起始数据坐标(x=17)的天数
            int pos = (int)Math.Floor((xPosition - 17) / 300);
            // An X exactly on a boundary such as 317 stays in pos 0, so the right edge belongs to
            // the last minute.
            if (xPosition > 17 && Math.Abs((xPosition - 17) % 300) < 0.001)
            {
                pos--;
            }
            double temp = xPosition - 300 * pos;
            //minute为xPosition到本地第一根数据的分钟数
            int minute = (int)Math.Ceiling((temp - 17) / singleSpotSpan);
            // Continuing the example: day = 2 - 296 / 242 = 1 and valueIndex = 296 % 242 = 54,
            // which is minute 54 of the newest day.
            int day = screenFirstIndex - minute / 242;
            int valueIndex = minute % 242;
            // X exactly at 17 maps to the first minute of the oldest visible day.
            if (minute == 0)
            {
                valueIndex = 1;
            }
            // A multiple of 242 means the last minute of the earlier day. For example, with one
            // day, X = 317 gives minute 242, which first comes out as day 0, index 0 and is
            // corrected to day 1, minute 242.
            if (valueIndex == 0)
            {
                day++;
                valueIndex = 242;
            }
            //使得返回数据的天索引为1表示相应XPosition所在的天，且以此类推。
            day = day - screenFirstIndex * pos;
            if (isActualSpot)
            {
                // Day number d reads cache key d - 1. If that key is missing, the next higher day
                // number is tried. If both are missing, minute 0 marks that there is no data.
                if (!TimeSharingSpots.ContainsKey(day - 1))
                {
                    day = day + 1;
                    if (!TimeSharingSpots.ContainsKey(day - 1))
                    {
                        valueIndex = 0;
                    }
                }
                int length = GetTimeSharingSpotLengthByDay(day - 1);
                // The minute is cut back to the loaded length. For example, a partial day of 30
                // minutes turns minute 100 into 30.
                if (valueIndex != 0 && length < valueIndex)
                {
                    valueIndex = length;
                }
            }
            return new Tuple<int, int>(day, valueIndex);
        }
        /// <summary>
        /// 从给定的一个分时元素所在的天的索引以及一个分时元素的索引值开始移动一定的步长。
        /// </summary>
        /// <param name="spotPair">给定的分时元素的天索引以及索引对。</param>
        /// <param name="steps">移动的步长。</param>
        /// <returns>移动步长后得到的新的分时元素的天索引以及索引对。</returns>
        private Tuple<int, int> GetTimeSharingSpotAfterShifting(Tuple<int, int> spotPair, int steps)
        {
            int day = spotPair.Item1;
            // Steps are added to the 1-based minute and can cross at most one day boundary per
            // call.
            int index = spotPair.Item2 + steps;
            int length = GetTimeSharingSpotLengthByDay(day - 1);
            if (length < index)
            {
                // Past the end, the overflow carries into the next lower day number, which is the
                // newer day. For example, day 2 minute 240 plus 5 steps, with 242 minutes, gives
                // day 1 minute 3. With no such day, the result stays on the last minute of the
                // current day.
                day = day - 1;
                if (TimeSharingSpots.ContainsKey(day - 1))
                {
                    index = index - length;
                }
                else
                {
                    day = day + 1;
                    index = length;
                }
            }
            else if (index < 1)
            {
                // Before the start, the step moves to the next higher day number, which is the
                // older day, counting back from its end. For example, day 1 minute 2 minus 5 steps
                // gives day 2 minute 242 - 3 = 239. With no such day, the result stays on minute
                // 1.
                day = day + 1;
                if (TimeSharingSpots.ContainsKey(day - 1))
                {
                    index = GetTimeSharingSpotLengthByDay(day - 1) + index;
                }
                else
                {
                    day = day - 1;
                    index = 1;
                }
            }
            return new Tuple<int, int>(day, index);
        }
        /// <summary>
        /// 实现初始化时添加分时图icon绘制工作。
        /// </summary>
        /// <param name="index">索引值。</param>
        private void DrawTimeSharingMarkText(int index)
        {
            // Old mark text is removed first, so repeated calls never stack labels.
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.MarkText, false);
            Color iconColor = DrawingDefines.TextFontForeground;
            List<MarkText> markTextList = new List<MarkText>();
            string stockName = DataHub.General.StockHelper.GetStockName(CurrentState.Code);
            //更改icon前也要更改这个字符,不然本处分时图上的icon处会显示当前文字,此处添加股票名称，以下为分时图写字的实际代码
            markTextList.Add(new MarkText() { Content = stockName, TextColor = iconColor });
            markTextList.Add(new MarkText() { Content = "分时", TextColor = iconColor });
            // Drawn from x 17 at y 0, above the plot's top edge at 8.
            HelperFunctions.DrawContinousText(CurrentDrawingCanvas, 17, 0, markTextList);
        }
        /// <summary>
        /// 绘制侧边栏数据。
        /// </summary>
        private void DrawSideMarketDetailData()
        {
        }
        /// <summary>
        /// 改变侧边栏数据。
        /// </summary>
        /// <param name="point">鼠标的位置点。</param>
        private void ChangeSideMarketDetail(Point point)
        {
        }
        /// <summary>
        /// 所在的点是否在主图的区域内。
        /// </summary>
        /// <param name="p">所在的点。</param>
        /// <returns>在主图的区域内是为 true，否则为 false。</returns>
        bool IsInMainChartArea(Point p)
        {
            // The main area is the price area from y 8 to TimeSharingChartBottom; below it, down
            // to 243, is the volume area.
            bool result = p.Y >= 8 && p.Y <= TimeSharingChartBottom;
            return result;
        }
        /// <summary>
        /// X坐标标记控制。包含三部分：画垂直线和改变文字 。
        /// </summary>
        private void ChangeXText()
        {
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            double xTextDistance = 244;
            double yTextDistance = xTextDistance + 10;
            Color textColor = DrawingDefines.RiseColor;
            double currentPosition = 17;
            // Width of one visible day.
            double singleSpotSpan = 300.0 / screenFirstIndex; //横坐标的间隔线
            //绘制X分割线
            for (int i = 0; i < screenFirstIndex - 1; i++)
            {
                // Draws one divider between each pair of visible days, 2 thick. For example, three
                // days get dividers at 117 and 217.
                currentPosition += singleSpotSpan;
                double thickness = 2;
                GraphicsLine line = new GraphicsLine(new Point(currentPosition, 8), new Point(currentPosition, 243), thickness, DrawingDefines.AdJustLineColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Background };
                CurrentDrawingCanvas.GraphicsList.Add(line);
            }
            //绘制X轴日期文字标记
            if (screenFirstIndex != 1)
            {
                // With more than one day, each day gets a month-day label at its left edge, oldest
                // first. A one-day view relies on the time labels instead.
                currentPosition = 17;
                // Date和DataByTimeline是数组，数组的调用方式是从1增加，index是索引值，从0增加，所以不匹配
                for (int index = screenFirstIndex - 1; index >= 0; index--)
                {
                    string tempDateTime = string.Format("{0:M-dd}", Time.UnixLongToDateTime(GetTimeSharingByIndex(index).Timestamp));

                    GraphicsText graphicsText = new GraphicsText(tempDateTime, currentPosition, xTextDistance, currentPosition + 10, yTextDistance, textColor, CurrentDrawingCanvas.TextFontSize, CurrentDrawingCanvas.TextFontFamilyName, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Background };
                    graphicsText.AlignToHorizontalCenter(currentPosition, 0, true);
                    currentPosition += singleSpotSpan;
                    CurrentDrawingCanvas.GraphicsList.Add(graphicsText);
                }
            }
            // Number of interior time grid lines inside the newest day's slot. There are fewer as
            // days get narrower, and none from seven days on.
            int middleCount;
            if (screenFirstIndex == 1)
            {
                middleCount = 7;
            }
            else if (screenFirstIndex < 5)
            {
                middleCount = 3;
            }
            else if (screenFirstIndex < 7)
            {
                middleCount = 1;
            }
            else
            {
                middleCount = 0;
            }
            //绘制X轴时间文字标记
            currentPosition = 317 - singleSpotSpan;
            // The newest day's width is split into middleCount + 1 gaps. With one day: 300 / 8 =
            // 37.5, giving lines from 54.5 to 279.5. With three days: 100 / 4 = 25, giving lines
            // at 242, 267 and 292.
            double yCoordinateGap = (317 - currentPosition) / (middleCount + 1);
            for (int i = 1; i < middleCount + 1; i++)
            {
                currentPosition += yCoordinateGap;
                double thickness = 1;
                // In the one-day view the fourth line, at x 167 in the middle of the day, is drawn
                // twice as thick. Odd-numbered lines are dotted.
                if (screenFirstIndex == 1 && i == (middleCount + 1) / 2)
                {
                    thickness *= 2;
                }
                GraphicsLine line = new GraphicsLine(new Point(currentPosition, 8), new Point(currentPosition, 243), thickness, DrawingDefines.AdJustLineColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Background };
                if (i % 2 == 1)
                {
                    line.IsDottedLine = true;
                }
                CurrentDrawingCanvas.GraphicsList.Add(line);
            }
            string[] timelineSegments = new string[]{};
            switch (middleCount)
            {
                case 7:
                    // Nine labels for seven lines, including both edges of the day.
                    timelineSegments = new string[] { "9:30", "10:00", "10:30", "11:00", "11:30", "13:30", "14:00", "14:30", "15:00" };
                    break;
                case 3:
                    // Four labels for three lines: the interior lines and the right edge.
                    timelineSegments = new string[] { "10:30", "11:30", "14:00", "15:00" };
                    break;
                case 1:
                    timelineSegments = new string[] { "11:30", "15:00" };
                    break;
                case 0:
                    timelineSegments = new string[] { "15:00" };
                    break;
            }
            // One-day labels start at the left edge, 17. In other views they start at the first
            // interior line, so the last label lands at 317.
            currentPosition = 317 - singleSpotSpan;
            if (middleCount != 7)
            {
                currentPosition += yCoordinateGap;
            }
            foreach (var item in timelineSegments)
            {
                GraphicsText graphicsText = new GraphicsText(item, currentPosition, xTextDistance, currentPosition + 10, yTextDistance, textColor, 4.3, CurrentDrawingCanvas.TextFontFamilyName, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Background };
                graphicsText.AlignToHorizontalCenter(currentPosition, 0, true);
                currentPosition += yCoordinateGap;
                CurrentDrawingCanvas.GraphicsList.Add(graphicsText);
            }
        }
        /// <summary>
        /// Y 坐标的所有值修改。
        /// </summary>
        private void ChangeYText()
        {
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            int longitudinalLineCount = 4;
            TimeSharingMarkTextTuple textTuple = CurrentDrawingCoordinates.TimeSharingMarkTextTuple;
            float lastClose = GetTimeSharingByIndex(screenFirstIndex - 1).LastClosedPrice;
            // Step between price labels. For example, close 10 and top 10.5 give a step of 0.1.
            float rangeSteps = (CurrentMaxStockValue - lastClose) / (longitudinalLineCount + 1);
            float drawingValue = CurrentMaxStockValue;
            float tempValue = CommonFuntions.TrimDecimal(drawingValue);
            // Eleven price labels: five above the close, the close, and five below. Both lists in
            // TimeSharingMarkTextTuple must hold at least 11 entries.
            int middleSegment = 2 * longitudinalLineCount + 3;
            for (int i = 0; i < middleSegment; i++)
            {
                textTuple.Item1[i].Text = tempValue.ToString();
                textTuple.Item1[i].AlignToRight(17);
                textTuple.Item2[i].Text = string.Format("{0:P2}", (drawingValue - lastClose) / lastClose);
                textTuple.Item2[i].AlignToLeft(317);
                drawingValue -= rangeSteps;
                // The sixth label is set to the close itself rather than the result of five
                // subtractions. The lower five then mirror the upper ones, giving 10.5 down to
                // 10.0, then 9.9 down to 9.5.
                drawingValue = i + 1 == middleSegment / 2 ? lastClose : drawingValue;
                tempValue = CommonFuntions.TrimDecimal(drawingValue);
            }
            int equalBlockCount = 4;
            //这里是交易量的最大值
            var volumeTextList = CurrentDrawingCoordinates.TimeSharingVolumeTextList;
            // Maximum volume divided into five parts and by 100. For example, 50000 gives 100, so
            // the four labels read 400, 300, 200 and 100. Integer division drops remainders.
            long tempValue1 = CurrentMaxVolumeValue / (equalBlockCount + 1) / 100;
            for (int i = 0; i < equalBlockCount; i++)
            {
                volumeTextList[i].Text = (tempValue1 * (equalBlockCount - i)).ToString();
                volumeTextList[i].AlignToRight(17);
            }
        }
        /// <summary>
        /// 绘制分时图的折线图和均线。
        /// </summary>
        private void DrawTimeSharingChartAndAverageLine()
        {
            // With no data, nothing is drawn and the spot cache keeps its old contents.
            if (WholeTimeSharingInfos.Count < 1)
            {
                return;
            }
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            float lastClose = GetTimeSharingByIndex(screenFirstIndex - 1).LastClosedPrice;
            //每单位上涨或下跌所占的像素长度
            double upDownMultiple = ((TimeSharingChartBottom - 8) / 2) / (lastClose - CurrentMaxStockValue);
            // Also negative: bars grow upward from y 243 and reach TimeSharingChartBottom at the
            // maximum volume.
            double volumeRange = (TimeSharingChartBottom - 243) / CurrentMaxVolumeValue;
            //传说中的参考线（即前一日的收盘价）
            double previousClosePos = (TimeSharingChartBottom + 8) / 2;
            //横坐标的间隔线
            double singleSpotSpan = 300.0 / screenFirstIndex;
            double singleMinuteSpan = singleSpotSpan / 242.0;
            double currentPosition = 17; //每天进行画线的起始坐标
            // Cleared before rebuilding, so days that are no longer visible drop out of crosshair
            // lookups.
            TimeSharingSpots.Clear();
            //由前一交易日开始遍历，一天一天画线
            for (int i = screenFirstIndex - 1; i >= 0; i--)
            {
                // Days are drawn from the oldest visible day, on the left, to the newest.
                var info = GetTimeSharingByIndex(i);
                List<TimeSharingSpot> spotList = GetTimeSharingValueList(info);
                List<Point> lineSpotList = new List<Point>();
                List<Point> averageSpotList = new List<Point>();
                // The first minute is centred in its cell; for one day that is 17 + 0.62.
                double firstGraphicPos = currentPosition + singleMinuteSpan / 2;
                for (int index = 0; index < spotList.Count; index++)
                {
                    TimeSharingSpot tempTSV = spotList[index];
                    //绘制分时图的折线图
                    Point lineSpot = new Point() { X = firstGraphicPos + singleMinuteSpan * index, Y = ((tempTSV.LastValue - lastClose) * upDownMultiple + previousClosePos) };
                    lineSpotList.Add(lineSpot);
                    //绘制均线
                    float average;
                    // The average line is cumulative turnover divided by cumulative volume. Before
                    // any volume it falls back to that day's previous close.
                    if (tempTSV.TotalVolume == 0)
                    {
                        average = info.LastClosedPrice;
                    }
                    else
                    {
                        average = tempTSV.TotalTurnover * 1f / tempTSV.TotalVolume;
                    }
                    Point averageSpot = new Point() { X = lineSpot.X, Y = ((average - lastClose) * upDownMultiple + previousClosePos) };
                    averageSpotList.Add(averageSpot);
                    ////绘制交易量图
                    Point upperVolumeY = new Point() { X = firstGraphicPos + singleMinuteSpan * index, Y = volumeRange * tempTSV.Volume + 243 };
                    Point lowVolumeY = new Point() { X = firstGraphicPos + singleMinuteSpan * index, Y = 243 };
                    //PointA：对应 upperVolumeY，pointB：对应 lowVolumeY。
                    //需要与前一个相比，确定是否需要涨跌的颜色。
                    float volumeChange = index == 0 ? GetTimeSharingByIndex(i).LastClosedPrice : spotList[index - 1].LastValue;
                    float valueChange = tempTSV.LastValue - volumeChange;
                    Color volumeColor;
                    if (valueChange > 0)
                    {
                        volumeColor = DrawingDefines.RiseColor;
                    }
                    else if (Math.Abs(valueChange) < 0.0001)
                    {
                        volumeColor = Colors.White;
                    }
                    else
                    {
                        volumeColor = DrawingDefines.TextFallColor;
                    }

                    GraphicsBase volumeLine = new GraphicsLine(upperVolumeY, lowVolumeY, 0.7, volumeColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.Background };
                    CurrentDrawingCanvas.GraphicsList.Add(volumeLine);
                    // Position and average are saved on the spot for the crosshair to snap to.
                    tempTSV.Position = lineSpot;
                    tempTSV.Average = average;
                }
                // Keyed by the 0-based day index, matching GetTimeSharingSpotByIndex(day - 1,
                // ...).
                TimeSharingSpots.Add(i, spotList);
                GraphicsPolyLine line = new GraphicsPolyLine(averageSpotList.ToArray(), 1, DrawingDefines.LineColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.MainChart };
                GraphicsPolyLine price = new GraphicsPolyLine(lineSpotList.ToArray(), 1, DrawingDefines.CrossLineColor, CurrentDrawingCanvas.ActualScale) { CurrentGraphicsType = GraphicsType.MainChart };
                CurrentDrawingCanvas.GraphicsList.Add(line);
                CurrentDrawingCanvas.GraphicsList.Add(price);
                currentPosition += singleSpotSpan;
            }
        }
        /// <summary>
        /// 更新当前分时图上下限值。
        /// </summary>
        private void UpdateCurrentTimeSharingMax()
        {
            // Sets both axis maxima for the visible days. It must run before labels and lines are
            // drawn.
            int screenFirstIndex = CurrentState.ScreenFirstIndex;
            float tempMax = 0;
            //绘制开始到最后一个数据，传说中的“分时”
            float high = GetTimeSharingByIndex(0).HighPrice;
            float low = GetTimeSharingByIndex(0).LowPrice;
            for (int dayIndex = 0; dayIndex <= screenFirstIndex - 1; dayIndex++)
            {
                high = Math.Max(high, GetTimeSharingByIndex(dayIndex).HighPrice);
                low = Math.Min(low, GetTimeSharingByIndex(dayIndex).LowPrice);
                // High and low cover every visible day, but tempMax keeps only the last pass,
                // dayIndex = ScreenFirstIndex - 1, whose close is the reference. For example,
                // close 10, high 10.4 and low 9.5 give max(0.4, 0.5) + 10 = 10.5.
                tempMax = GetMaxSwingValue(high, low, GetTimeSharingByIndex(dayIndex).LastClosedPrice);
            }
            // The setter may widen this value further; see CurrentMaxStockValue.
            CurrentMaxStockValue = tempMax;
            //计算交易量的最大值
            long maxVolume = 0;
            for (int dayIndex = 0; dayIndex <= screenFirstIndex - 1; dayIndex++)
            {
                // Besides returning the maximum, GetMaxVolume rewrites each minute's per-minute
                // fields, and only visible days get them.
                long tempVolume = GetMaxVolume(GetTimeSharingByIndex(dayIndex));
                maxVolume = maxVolume > tempVolume ? maxVolume : tempVolume;
            }
            CurrentMaxVolumeValue = maxVolume;
        }
        /// <summary>
        /// 获得上涨程度最大值。
        /// </summary>
        /// <param name="high">最大最高价。</param>
        /// <param name="low">最大最低价。</param>
        /// <param name="middle">之前的收盘价。</param>
        /// <returns>最大值。</returns>
        float GetMaxSwingValue(float high, float low, float middle)
        {
            // Returns the middle plus the larger distance to high or low, so the price range is
            // symmetric about the close.
            float changeHigh = high - middle;
            float changeLow = low - middle;
            float change = Math.Abs(changeHigh) > Math.Abs(changeLow) ? Math.Abs(changeHigh) : Math.Abs(changeLow);
            return change + middle;
        }
        /// <summary>
        /// 获取交易量的最大值。
        /// </summary>
        /// <param name="timeSharingInfo">传入的分时数据。</param>
        /// <returns>本日之内的最大交易量。</returns>
        long GetMaxVolume(TimeSharingBaseInfo timeSharingInfo)
        {
            // Detail totals are cumulative. Each minute's per-minute values become the difference
            // from the previous minute's totals, and negative differences become 0. For example,
            // totals 100, 250, 240 give volumes 100, 150, 0.
            var detailList = timeSharingInfo.DetailList;
            long tempVolume = 0;
            long tempTurnover = 0;
            long tempBidVolume = 0;
            long tempAskVolume = 0;
            // A day with no detail list contributes a maximum of 0.
            if (detailList == null)
            {
                return 0;
            }
            foreach (var detail in detailList)
            {
                var totalVolume = detail.TotalVolume;
                var totalTurnover = detail.TotalTurnover;
                var bidVolume = detail.TotalBidVolume;
                var askVolume = detail.TotalAskVolume;
                detail.Volume = totalVolume - tempVolume < 0 ? 0 : totalVolume - tempVolume;
                detail.Turnover = totalTurnover - tempTurnover < 0 ? 0 : totalTurnover - tempTurnover;
                detail.BidVolume = bidVolume - tempBidVolume < 0 ? 0 : bidVolume - tempBidVolume;
                detail.AskVolume = askVolume - tempAskVolume < 0 ? 0 : askVolume - tempAskVolume;
                tempVolume = totalVolume;
                tempTurnover = totalTurnover;
                tempBidVolume = bidVolume;
                tempAskVolume = askVolume;
            }
            // The extra 0 makes an empty list return 0 instead of Max throwing on an empty
            // sequence.
            return detailList.Select(detail => detail.Volume).Concat(new[] { 0L }).Max();
        }
        /// <summary>
        /// 获取最近一日的交易分时元素列表。
        /// </summary>
        /// <param name="info">股票信息。</param>
        /// <returns>交易分时元素列表。</returns>
        private List<TimeSharingSpot> GetTimeSharingValueList(TimeSharingBaseInfo info)
        {
            // Builds one spot per trading minute up to the day's timestamp. Details must be sorted
            // by ascending timestamp, because a single detail index only moves forward across all
            // minutes.
            var tardingTimes = GetTradingTimes(info.Timestamp);
            var spotList = new List<TimeSharingSpot>();
            var detailList = info.DetailList;
            float previousSpotValue = info.LastClosedPrice;
            long currentVolume = 0;
            long currentTurnover = 0;
            long currentBidVolume = 0;
            long currentAskVolume = 0;
            long totalVolume = 0;
            long totalTurnover = 0;
            int index = 0;
            foreach (long timestamp in tardingTimes)
            {
                bool hasValue = false;
                // Details earlier than the current minute are skipped. A later detail stops the
                // scan without advancing, so it is checked again for the next minute.
                for (; index < detailList.Count; index++)
                {
                    var detail = detailList[index];
                    var dataTimestamp = detail.Timestamp;
                    if (dataTimestamp == timestamp)
                    {
                        // The price carries forward to later minutes. Cumulative totals add the
                        // per-minute Volume and Turnover that GetMaxVolume wrote.
                        previousSpotValue = detail.LastPrice;
                        currentVolume = detail.Volume;
                        currentTurnover = detail.Turnover;
                        currentBidVolume = detail.BidVolume;
                        currentAskVolume = detail.AskVolume;
                        totalVolume += detail.Volume;
                        totalTurnover += detail.Turnover;
                        hasValue = true;
                        break;
                    }
                    if (dataTimestamp > timestamp)
                    {
                        break;
                    }
                }
                // A minute with no detail gets zero per-minute figures and keeps the last known
                // price.
                if (!hasValue)
                {
                    currentVolume = 0;
                    currentTurnover = 0;
                    currentBidVolume = 0;
                    currentAskVolume = 0;
                }
                spotList.Add(new TimeSharingSpot()
                {
                    Timestamp = timestamp,
                    LastValue = previousSpotValue,
                    Volume = currentVolume,
                    Turnover = currentTurnover,
                    BidVolume = currentBidVolume,
                    AskVolume = currentAskVolume,
                    TotalVolume = totalVolume,
                    TotalTurnover = totalTurnover
                });
            }
            return spotList;
        }
        /// <summary>
        /// Lists minute timestamps on the date of startTimestamp: 9:30 to 11:30 (121 minutes) and
        /// 13:00 to 15:00 (121 minutes), 242 in all, matching the 242 slots per day. The list stops
        /// before the first minute later than startTimestamp; for example, a 10:00 timestamp yields
        /// 31 minutes from 9:30.
        /// </summary>
        IEnumerable<long> GetTradingTimes(long startTimestamp)
        {
            DateTime dateTime = Time.UnixLongToDateTime(startTimestamp);
            DateTime inDateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 9, 30, 0);
            var halfDayTimestamps = new List<long>();
            for (int i = 0; i < 121; i++)
            {
                long tempTimeLong = Time.DateTimeToUnixLong(inDateTime.AddMinutes(i));
                // The first minute past startTimestamp ends the list, so today's partial day stops
                // at its latest minute.
                if (tempTimeLong > startTimestamp)
                {
                    return halfDayTimestamps;
                }
                halfDayTimestamps.Add(tempTimeLong);
            }
            // The afternoon is reached only when the whole morning fits before startTimestamp.
            inDateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 13, 0, 0);
            for (int i = 0; i < 121; i++)
            {
                long tempTimeLong = Time.DateTimeToUnixLong(inDateTime.AddMinutes(i));
                if (tempTimeLong > startTimestamp)
                {
                    return halfDayTimestamps;
                }
                halfDayTimestamps.Add(tempTimeLong);
            }
            return halfDayTimestamps;
        }
        #endregion
    }
}
