/*
 * Hosts a chart canvas that shows either candlestick (K-line) data or time-sharing data for one
 * stock code. It loads history through the RequestData singleton and passes history and snapshot
 * draws to the current chart's operation queue. Each history request returns a session ID that is
 * registered in the K-line or time-sharing canvas state, and responses whose ID is not found there
 * are dropped. SwitchChart sets the canvas's SynchronizationState before any response arrives, and
 * the response handlers cast that state to the matching type. In a broadcast, a speaker draws with
 * sending enabled, while a listener takes states from the SynchronizationManager through a queue
 * into SynchronouslyDrawCanvas, which reloads the stock, asks for missing items or redraws only
 * what changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.AsyncTcp;
using Privovex.KLine.Lib;
using Privovex.KLine.Utilities;
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.EventArg;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Market;
using Privovex.Models.Other;
using Privovex.Utilities.Common;

namespace Privovex.KLine
{
    public partial class StockChartControl : UserControl, IDisposable
    {
        /// <summary>
        /// Raised at the end of SwitchChart after CurrentCode has been set to the carried code;
        /// SwitchChart's early returns skip it.
        /// </summary>
        public event EventHandler<GenericEventArgs<string>> ChangeStockHandler;

        /// <summary>
        /// Bars asked for when a stock or period is loaded from scratch, with start time 0 and
        /// forward order.
        /// </summary>
        private const int RequestKLineFirstCount = 1500;
        /// <summary>
        /// Bars asked for each time the chart wants older data from its left edge.
        /// </summary>
        private const int RequestKLineExtraCount = 200;
        /// <summary>
        /// Item count for time-sharing requests, both on the first load and on each left-edge
        /// request; RequestTimeSharingData sends it as Offset count - 1, so 2 becomes 1.
        /// </summary>
        private const int RequestTimeSharingExtraCount = 2;

        /// <summary>
        /// Orders listener synchronization states: OnSynchronouslyDrawCanvas adds them, and the
        /// queue hands each one to SynchronouslyDrawCanvas, which the constructor gives it as its
        /// callback.
        /// </summary>
        private readonly ConcurrentReceiveSynchronizationDataQueue receiveSynchronizationDataQueue;
        /// <summary>
        /// Rebuilt by InitCacheData on every SwitchChart. A null TimeSharing entry means the
        /// time-sharing history of the current stock is not drawn yet, and while it is null, live
        /// ticks go into the RealtimeTimeSharing list instead of the chart.
        /// </summary>
        private Dictionary<ChartDataType, List<object>> chartDataCache;

        public SynchronizationManager CurrentSynchronizationManager { get; private set; }
        public string CurrentCode { get; set; }
        /// <summary>
        /// Hold a RequestDataState per request session ID; the response handlers look up their
        /// session here and drop a response when GetRequest returns null.
        /// </summary>
        private readonly KLineCanvasState kLineCanvasState;
        private readonly TimeSharingCanvasState timeSharingCanvasState;

        private DrawingCanvas CurrentDrawingCanvas
        {
            get { return StockChartDrawingCanvas; }
        }

        public bool IsInBroadcastRoom { get; set; }

        public DrawingType CurrentDrawingType { get; private set; }

        private BroadcastState PreviousBroadcastState { get; set; }

        private BroadcastState CurrentBroadcastState { get; set; }

        /// <summary>
        /// Set when OnReceiveKLineData forces the index back to MACD; read by the speaker branch
        /// and by ComboIndex_SelectionChanged, and cleared at the end of each K-line response.
        /// </summary>
        private bool NotRaiseChangeIndexEvent { get; set; }

        /// <summary>
        /// The period and index in effect; fresh states and fresh requests are built from them, and
        /// realtime bars are filtered against the period.
        /// </summary>
        private KLinePeriod CurrentKLinePeriod { get; set; }
        private IndexType CurrentIndexType { get; set; }

        /// <summary>
        /// Index combo entries come from IndexType's names, and ComboIndex_SelectionChanged turns a
        /// position into a value as position + 1.
        /// </summary>
        private readonly string[] kLineIndex = Enum.GetNames(typeof(IndexType));
        /// <summary>
        /// Period combo labels; a position p maps to KLinePeriod value p + 1, with the Daily and
        /// Weekly values swapped (see ComboKLinePeriod_SelectionChanged).
        /// </summary>
        private readonly string[] kLinePeriod = new[] { "1分钟", "5分钟", "15分钟", "30分钟", "1小时", "4小时", "日线", "周线", "月线" };
        /// <summary>
        /// Period codes carried by realtime K-line pushes; OnReceiveRealtimeKLineData maps a code's
        /// list position the same way as the combo does, with the same swap.
        /// </summary>
        private readonly List<string> kLinePeriodList = new List<string>() { "1m", "5m", "15m", "30m", "60m", "240m", "day" };

        public StockChartControl()
        {
            InitializeComponent();

            // Not a real drawing type, so the first SwitchChart always counts as a change of type
            // and builds the view.
            CurrentDrawingType = (DrawingType)(-1);

            InitCacheData();
            // The combos are filled and selected before AttachEvents, so the default selection
            // does not run the selection handlers or send a request.
            InitializePropertiesControls();

            InitializeDrawingCanvas();

            CurrentSynchronizationManager = new SynchronizationManager();

            AttachEvents();

            kLineCanvasState = new KLineCanvasState();
            timeSharingCanvasState = new TimeSharingCanvasState();
            receiveSynchronizationDataQueue = new ConcurrentReceiveSynchronizationDataQueue(SynchronouslyDrawCanvas);
        }

        private void AttachEvents()
        {
            // Changes made on the canvas go out through the synchronization manager, and states
            // that the manager receives come back through SynchronouslyDrawKLineHandler.
            CurrentDrawingCanvas.SynchronizeDataHandler += CurrentSynchronizationManager.OnSendSynchronizationData;

            CurrentSynchronizationManager.SynchronouslyDrawKLineHandler += OnSynchronouslyDrawCanvas;

            RequestData.GetInstance.KLineDataReaded += OnReceiveKLineData;
            RequestData.GetInstance.RealtimeKLineDataReaded += OnReceiveRealtimeKLineData;
            RequestData.GetInstance.RealtimeTimeSharingDataReaded += OnReceiveRealtimeTimeSharingData;
            RequestData.GetInstance.TimeSharingDataHandler += OnReceiveTimeSharingData;

            ComboKLinePeriod.SelectionChanged += ComboKLinePeriod_SelectionChanged;
            ComboIndex.SelectionChanged += ComboIndex_SelectionChanged;

            SizeChanged += ChartWindow_SizeChanged;

            ButtonToolPointer.PreviewMouseDown += ToolButton_PreviewMouseDown;
            ButtonToolGannFan.PreviewMouseDown += ToolButton_PreviewMouseDown;
            ButtonToolGoldenSection.PreviewMouseDown += ToolButton_PreviewMouseDown;
            ButtonToolLine.PreviewMouseDown += ToolButton_PreviewMouseDown;
        }

        private void InitializeDrawingCanvas()
        {
            // Drawing defaults come from the application settings; font style, weight and stretch
            // are stored as strings and converted here.
            CurrentDrawingCanvas.LineWidth = SettingsManager.ApplicationSettings.LineWidth;
            CurrentDrawingCanvas.ObjectColor = SettingsManager.ApplicationSettings.ObjectColor;
            CurrentDrawingCanvas.TextFontSize = SettingsManager.ApplicationSettings.TextFontSize;
            CurrentDrawingCanvas.TextFontFamilyName = SettingsManager.ApplicationSettings.TextFontFamilyName;
            CurrentDrawingCanvas.TextFontStyle = FontConversions.FontStyleFromString(SettingsManager.ApplicationSettings.TextFontStyle);
            CurrentDrawingCanvas.TextFontWeight = FontConversions.FontWeightFromString(SettingsManager.ApplicationSettings.TextFontWeight);
            CurrentDrawingCanvas.TextFontStretch = FontConversions.FontStretchFromString(SettingsManager.ApplicationSettings.TextFontStretch);
        }

        private void InitializePropertiesControls()
        {
            foreach (var period in kLinePeriod)
            {
                ComboKLinePeriod.Items.Add(period);
            }

            foreach (var index in kLineIndex)
            {
                ComboIndex.Items.Add(index);
            }

            SetDefaultProperty();
        }

        private void InitCacheData()
        {
            // Runs again on every SwitchChart, so a new stock starts with empty realtime buffers
            // and with its history marked as not yet drawn.
            chartDataCache = new Dictionary<ChartDataType, List<object>>()
            {
                { ChartDataType.KLine, null },
                { ChartDataType.TimeSharing, null },
                { ChartDataType.RealtimeKLine, new List<object>() },
                { ChartDataType.RealtimeTimeSharing, new List<object>() }
            };
        }

        /// <summary>
        /// The period combo holds the Daily position (日线, Weekly's value minus one, since Daily
        /// and Weekly trade places) and the index combo holds MACD's value minus one, matching the
        /// position-to-value rules in the two selection handlers.
        /// </summary>
        private void SetDefaultProperty()
        {
            ComboKLinePeriod.SelectedIndex = (int)KLinePeriod.Weekly - 1;
            CurrentKLinePeriod = KLinePeriod.Daily;

            ComboIndex.SelectedIndex = (int)IndexType.MACD - 1;
            CurrentIndexType = IndexType.MACD;
        }

        public void Dispose()
        {
            // Detaches every subscription, including those on the RequestData singleton, which
            // would otherwise keep calling into this control.
            UnAttachEvent();
            CurrentSynchronizationManager.Dispose();
        }

        private void UnAttachEvent()
        {
            CurrentDrawingCanvas.SynchronizeDataHandler -= CurrentSynchronizationManager.OnSendSynchronizationData;

            CurrentSynchronizationManager.SynchronouslyDrawKLineHandler -= OnSynchronouslyDrawCanvas;

            RequestData.GetInstance.KLineDataReaded -= OnReceiveKLineData;
            RequestData.GetInstance.RealtimeKLineDataReaded -= OnReceiveRealtimeKLineData;
            RequestData.GetInstance.RealtimeTimeSharingDataReaded -= OnReceiveRealtimeTimeSharingData;
            RequestData.GetInstance.TimeSharingDataHandler -= OnReceiveTimeSharingData;
            // Detached whether or not this control is listening; removing a handler that was never
            // added has no effect.
            RequestData.GetInstance.SynchronizationDataReaded -= CurrentSynchronizationManager.OnReceiveSynchronousData;

            if (CurrentDrawingCanvas.CurrentDrawingChart != null)
            {
                CurrentDrawingCanvas.CurrentDrawingChart.RerequestAddtionalDataHandler -= OnRerequestData;
            }
        }

        public void SwitchChart(string code, DrawingType type, SynchronizationStateBase state = null)
        {
            // With a synchronization state, the request repeats the presenter's view; without one,
            // a fresh state is built from the current period and index. An empty code changes
            // nothing.
            if (string.IsNullOrEmpty(code)) return;

            // Clears the realtime buffers and marks the history as not drawn before the new
            // request goes out, so ticks for the new stock are buffered until its history is
            // drawn.
            InitCacheData();

            bool isSynchronous = state != null;
            int sessionId;

            switch (type)
            {
                case DrawingType.KLineChart:
                    if (isSynchronous)
                    {
                        // A state of the other chart kind is ignored; nothing but the cache reset
                        // has happened at this point.
                        if (state.DrawingType != DrawingType.KLineChart) return;

                        var kLineState = (KLineState)state;
                        // The presenter's period becomes this chart's, so its live bars are kept.
                        CurrentKLinePeriod = (KLinePeriod)kLineState.Cycle;
                        // Asks with SortOrder.Back from the presenter's start time for five more
                        // bars than the presenter holds, e.g. a TotalCount of 120 requests 125.
                        sessionId = RequestKLineData(code, (KLinePeriod)kLineState.Cycle, kLineState.StartDateTime,
                            kLineState.TotalCount + 5, false);
                    }
                    else
                    {
                        state = new KLineState(code, (int)CurrentKLinePeriod, (int)CurrentIndexType);
                        // Fresh load: start time 0 and RequestKLineFirstCount bars in forward
                        // order.
                        sessionId = RequestKLineData(code, CurrentKLinePeriod, 0, RequestKLineFirstCount);
                    }

                    // InitData receives the new code and period, and then this session is
                    // registered at the Current position, which the response handler treats as a
                    // full load.
                    kLineCanvasState.InitData(code, (int)CurrentKLinePeriod);
                    kLineCanvasState.AddRequest(sessionId, new RequestDataState { Position = DataPosition.Current, IsSynchronous = isSynchronous }, true);

                    break;
                case DrawingType.TimeSharingChart:
                    if (isSynchronous)
                    {
                        if (state.DrawingType != DrawingType.TimeSharingChart) return;

                        // A listener repeats the presenter's request, using its end time and item
                        // count.
                        sessionId = RequestTimeSharingData(code, state.EndDateTime, state.TotalCount);
                    }
                    else
                    {
                        state = new TimeSharingState(code);
                        sessionId = RequestTimeSharingData(code, 0, RequestTimeSharingExtraCount);
                    }

                    timeSharingCanvasState.InitData(code);
                    timeSharingCanvasState.AddRequest(sessionId, new RequestDataState { Position = DataPosition.Current, IsSynchronous = isSynchronous }, true);

                    break;
            }

            // Must be set before any response is handled, because the response handlers cast this
            // state to KLineState or TimeSharingState.
            CurrentDrawingCanvas.SynchronizationState = state;

            // The view is rebuilt only when the chart kind changes; a new stock of the same kind
            // reuses the chart, and the response redraws it.
            if (type != CurrentDrawingType)
            {
                CurrentDrawingType = type;

                // 从旧图表退订，SwitchView 建好新图表后再订阅
                if (CurrentDrawingCanvas.CurrentDrawingChart != null)
                {
                    CurrentDrawingCanvas.CurrentDrawingChart.RerequestAddtionalDataHandler -= OnRerequestData;
                }

                // Invoke runs SwitchView synchronously on the UI thread, so the new chart exists
                // before the handler is attached below; a failure is only logged.
                Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        CurrentDrawingCanvas.SwitchView(type, state);
                    }
                    catch (Exception exception)
                    {
                        Log4NetLogger.GetInstance.Logger.Error(exception.Message);
                    }

                }));

                if (CurrentDrawingCanvas.CurrentDrawingChart != null)
                {
                    CurrentDrawingCanvas.CurrentDrawingChart.RerequestAddtionalDataHandler += OnRerequestData;
                }

                // The menu and chart editing are shown only when the switch is not driven by a
                // received synchronization state.
                ManageAllControls(!isSynchronous);
            }

            OnChangeStockHandler(new GenericEventArgs<string>(code));
        }

        private void OnReceiveKLineData(object sender, GenericEventArgs<SessionObject<KLineResponse>> e)
        {
            KLineResponse kLineResponse = e.Data.Data;
            List<KLineInfo> kLineInfos = kLineResponse.KLineData;
            // A response without bar data, or one that arrives before any chart exists, is
            // ignored.
            if (kLineInfos == null) return;
            if (CurrentDrawingCanvas.CurrentDrawingChart == null) return;

            var requestState = kLineCanvasState.GetRequest(e.Data.SessionId);
            if (requestState == null) return;

            var state = (KLineState)CurrentDrawingCanvas.SynchronizationState;
            // The bars are copied into the shared canvas state, and every operation queued below
            // refers to that state.
            state.KLines = new List<KLineInfo>(kLineInfos);

            // For Left or Right data, Left is queued as AddItems and any other position as
            // AddSnapshotItems. A request made by the user ends here, while a synchronous one also
            // goes through the broadcast drawing below.
            if (requestState.Position != DataPosition.Current)
            {
                CurrentDrawingCanvas.CurrentDrawingChart.DrawingOperationQueue.AddOperation(new OperateCanvasState
                    {
                        DrawingType = DrawingType.KLineChart,
                        Operation = (requestState.Position == DataPosition.Left ? DrawingOperation.AddItems : DrawingOperation.AddSnapshotItems),
                        KLineState = state
                    }
                    );
                if (!requestState.IsSynchronous)
                    return;
            }

            if (!requestState.IsSynchronous)
            {
                // A full load requested by the user resets the chart before it is rebuilt.
                CurrentDrawingCanvas.CurrentDrawingChart.InitData();

                // BOLL is not kept across a new load: the index falls back to MACD in the state
                // and, on the UI thread, in the combo, with NotRaiseChangeIndexEvent marking the
                // change as internal.
                if (CurrentIndexType == IndexType.BOLL)
                {
                    CurrentIndexType = IndexType.MACD;
                    state.Index = (int)CurrentIndexType;
                    NotRaiseChangeIndexEvent = true;
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ComboIndex.SelectedIndex = (int)IndexType.MACD - 1;
                    }));
                }
            }

            // A speaker draws with sending on, so listeners get StockChanged, plus IndexChanged
            // when MACD was forced. A listener draws only the received changes and then sets the
            // queue's work state back to false, undoing the true set before the request. An
            // observer draws nothing here.
            switch (CurrentBroadcastState)
            {
                case BroadcastState.Speaker:
                    state.UpdateChanges(ChartChangeMode.StockChanged);

                    if (NotRaiseChangeIndexEvent)
                    {
                        state.UpdateChanges(ChartChangeMode.IndexChanged, false);
                    }

                    DrawChart(DrawingType.KLineChart, state, OperateGraphicsType.BuildView, true);

                    break;
                case BroadcastState.Listener:
                case BroadcastState.ListenerWithNewPackage:
                    DrawSynchronizationData(state);
                    receiveSynchronizationDataQueue.SetWorkState(false);
                    break;
                case BroadcastState.None:
                    DrawChart(DrawingType.KLineChart, state, OperateGraphicsType.BuildView);
                    break;
            }

            NotRaiseChangeIndexEvent = false;
        }

        private void OnReceiveTimeSharingData(object sender, GenericEventArgs<SessionObject<TimeSharingDataResponse>> e)
        {
            // Unknown sessions are dropped before any JSON is parsed.
            var requestState = timeSharingCanvasState.GetRequest(e.Data.SessionId);
            if (requestState == null) return;

            var timeSharingDataResponse = e.Data.Data;

            // The history arrives as JSON text; a null result from deserialization is ignored.
            List<TimeSharingBaseInfo> data = HandleJson.DeserializeJson<List<TimeSharingBaseInfo>>(timeSharingDataResponse.Json);
            if (data == null) return;
            if (CurrentDrawingCanvas.CurrentDrawingChart == null) return;

            var state = (TimeSharingState)CurrentDrawingCanvas.SynchronizationState;
            state.Data = new List<TimeSharingBaseInfo>(data);

            // Any position other than Current is queued as AddItems; only synchronous requests go
            // on to the broadcast drawing.
            if (requestState.Position != DataPosition.Current)
            {
                CurrentDrawingCanvas.CurrentDrawingChart.DrawingOperationQueue.AddOperation(new OperateCanvasState
                    {
                        DrawingType = DrawingType.TimeSharingChart,
                        Operation = DrawingOperation.AddItems,
                        TimeSharingState = state
                    }
                    );
                if (!requestState.IsSynchronous)
                    return;
            }

            if (!requestState.IsSynchronous)
            {
                CurrentDrawingCanvas.CurrentDrawingChart.InitData();
            }

            // The same broadcast dispatch as for K-line data, but without the index fallback.
            switch (CurrentBroadcastState)
            {
                case BroadcastState.Speaker:
                    state.UpdateChanges(ChartChangeMode.StockChanged);
                    DrawChart(DrawingType.TimeSharingChart, state, OperateGraphicsType.BuildView, true);
                    break;
                case BroadcastState.Listener:
                case BroadcastState.ListenerWithNewPackage:
                    DrawSynchronizationData(state);
                    receiveSynchronizationDataQueue.SetWorkState(false);
                    break;
                case BroadcastState.None:
                    DrawChart(DrawingType.TimeSharingChart, state, OperateGraphicsType.BuildView);
                    break;
            }

            // A non-null TimeSharing entry tells OnReceiveRealtimeTimeSharingData that the history
            // is drawn. It is set before the replay below, so replayed ticks are drawn rather than
            // appended again to the list being replayed.
            if (requestState.Position == DataPosition.Current)
            {
                chartDataCache[ChartDataType.TimeSharing] = new List<object>();
            }

            // Replays ticks that arrived before the history, in arrival order. The buffer entry is
            // then removed, and InitCacheData creates it again on the next stock switch.
            // A later response for the same stock finds the buffer already removed.
            List<object> cachedData;
            if (chartDataCache.TryGetValue(ChartDataType.RealtimeTimeSharing, out cachedData))
            {
                foreach (var item in cachedData)
                {
                    RealtimeTimeSharingData realtimeData = item as RealtimeTimeSharingData;
                    if (realtimeData != null)
                    {
                        OnReceiveRealtimeTimeSharingData(this, new GenericEventArgs<RealtimeTimeSharingData>(realtimeData));
                    }
                }

                chartDataCache.Remove(ChartDataType.RealtimeTimeSharing);
            }
        }

        private void OnReceiveRealtimeKLineData(object sender, GenericEventArgs<RealtimeKLineInfo> e)
        {
            // Live bars that arrive before a chart exists are dropped, not buffered.
            if (CurrentDrawingCanvas.CurrentDrawingChart == null) return;

            RealtimeKLineInfo realtimeKLineInfo = e.Data;

            // Example: "day" is at list index 6, so the value is 7, which is Weekly's value
            // (SetDefaultProperty selects position 6 as Weekly - 1); the swap below turns it into
            // Daily.
            var period = kLinePeriodList.IndexOf(realtimeKLineInfo.Type);
            KLinePeriod type = (KLinePeriod)(period + 1);

            if (KLinePeriod.Weekly == type)
            {
                type = KLinePeriod.Daily;
            }
            else if (KLinePeriod.Daily == type)
            {
                type = KLinePeriod.Weekly;
            }

            // A code missing from the list gives -1 and is dropped, and so are bars for another
            // period or another stock.
            if (period == -1 || CurrentKLinePeriod != type || CurrentCode != realtimeKLineInfo.KLineData.Code)
            {
                return;
            }

            var state = (KLineState)CurrentDrawingCanvas.SynchronizationState;
            var stateKLine = new OperateCanvasState
                {
                    DrawingType = DrawingType.KLineChart,
                    Operation = DrawingOperation.AddSnapshotItems,
                    KLineState = state,
                    RealtimeKLineData = realtimeKLineInfo
                };

            // Queued as a snapshot update on the same state object that the history used.
            CurrentDrawingCanvas.CurrentDrawingChart.DrawingOperationQueue.AddOperation(stateKLine);
        }

        private void OnReceiveRealtimeTimeSharingData(object sender, GenericEventArgs<RealtimeTimeSharingData> e)
        {
            // Ticks are buffered while there is no chart or while the time-sharing history is not
            // yet drawn; OnReceiveTimeSharingData replays them.
            if (CurrentDrawingCanvas.CurrentDrawingChart == null || chartDataCache[ChartDataType.TimeSharing] == null)
            {
                chartDataCache[ChartDataType.RealtimeTimeSharing].Add(e.Data);
                return;
            }

            if (CurrentCode != e.Data.Code) return;

            // The tick's Detail field is itself JSON and is parsed separately into DetailList.
            TimeSharingBaseInfo info = HandleJson.DeserializeJson<TimeSharingBaseInfo>(e.Data.Json);
            List<TimeSharingDetail> data = HandleJson.DeserializeJson<List<TimeSharingDetail>>(info.Detail);
            if (data == null) return;

            info.DetailList = data;

            // Applied on the UI thread. While the canvas holds mouse capture, the tick is only
            // added to the chart's RealtimeDataList and is not drawn.
            Dispatcher.Invoke(new Action(() =>
                {
                    if (CurrentDrawingCanvas.HasCapturedMouse)
                    {
                        CurrentDrawingCanvas.CurrentDrawingChart.RealtimeDataList.Add(info);
                        return;
                    }

                    CurrentDrawingCanvas.CurrentDrawingChart.DrawRealtimeData(info);
                }));
        }

        private void DrawSynchronizationData(object state)
        {
            // Turns a received state's change list into drawing flags and brings the index and
            // period combos in line with the presenter.
            DrawingType drawingType;
            OperateGraphicsType operateGraphicsType = OperateGraphicsType.None;
            List<ChartChangeMode> changes;
            bool isFirstReceivedPackage;

            if (state is KLineState)
            {
                var stateTemp = (KLineState)state;
                drawingType = DrawingType.KLineChart;
                changes = stateTemp.Changes;
                isFirstReceivedPackage = stateTemp.IsFirstReceivedPackage;
            }
            else if (state is TimeSharingState)
            {
                var stateTemp = (TimeSharingState)state;
                drawingType = DrawingType.TimeSharingChart;
                changes = stateTemp.Changes;
                isFirstReceivedPackage = stateTemp.IsFirstReceivedPackage;
            }
            else
                return;

            // The first package after joining redraws everything, whatever its change list holds.
            if (isFirstReceivedPackage)
            {
                operateGraphicsType = OperateGraphicsType.All;
            }

            else if (changes != null)
            {
                // A list holding only NewStockDataChanged draws nothing here:
                // SynchronouslyDrawCanvas requests the missing items instead, and the data handler
                // has already queued their response as AddItems before calling this method.
                if (changes.Count == 1 && changes[0] == ChartChangeMode.NewStockDataChanged) return;

                // Flags accumulate; e.g. GraphicsChanged plus IndexChanged gives DrawGraphics |
                // DrawIndex. Changes not listed add nothing.
                foreach (var change in changes)
                {
                    switch (change)
                    {
                        case ChartChangeMode.GraphicsChanged:
                            operateGraphicsType |= OperateGraphicsType.DrawGraphics;
                            break;
                        case ChartChangeMode.TimeFrameChanged:
                        case ChartChangeMode.CycleKLineChanged:
                        case ChartChangeMode.UpdateKLineItems:
                            operateGraphicsType |= OperateGraphicsType.DrawCross;
                            break;
                        case ChartChangeMode.IndexChanged:
                            operateGraphicsType |= OperateGraphicsType.DrawIndex;
                            break;
                        case ChartChangeMode.SnapshotChanged:
                            operateGraphicsType |= OperateGraphicsType.DrawSnapshot;
                            break;
                        case ChartChangeMode.StockChanged:
                            operateGraphicsType |= OperateGraphicsType.BuildView;
                            break;
                    }
                }
            }

            if (drawingType == DrawingType.KLineChart)
            {
                // The index combo follows the presenter's index using the position = value - 1
                // rule; its selection handler returns for listeners in a broadcast room.
                if (operateGraphicsType.HasFlag(OperateGraphicsType.DrawIndex))
                {
                    Dispatcher.BeginInvoke(new Action(() => ComboIndex.SelectedIndex = ((KLineState)state).Index - 1));
                }
                if (operateGraphicsType.HasFlag(OperateGraphicsType.BuildView))
                {
                    var kLineState = (KLineState)state;
                    // Turns the cycle back into a combo position: Weekly moves one forward and
                    // Daily one back, mirroring the swap in ComboKLinePeriod_SelectionChanged, and
                    // then one is taken off.
                    int periodIndex = kLineState.Cycle;
                    var cycle = (KLinePeriod)kLineState.Cycle;

                    if (cycle == KLinePeriod.Weekly)
                    {
                        periodIndex++;
                    }
                    else if (cycle == KLinePeriod.Daily)
                    {
                        periodIndex--;
                    }

                    // Example: Weekly, value 7, becomes 8 and selects position 7, the weekly
                    // label; any other cycle c selects position c - 1.
                    Dispatcher.BeginInvoke(new Action(() => ComboKLinePeriod.SelectedIndex = periodIndex - 1));
                }
            }

            // With needSendSynchronousData false, a listener's redraw is not sent on.
            DrawChart(drawingType, state, operateGraphicsType, false);
        }

        private void DrawChart(DrawingType chartType, object state, OperateGraphicsType operation, bool needSendSynchronousData = false)
        {
            // Dropped when the chart kind has changed since the data was requested.
            if (chartType != CurrentDrawingType)
                return;

            var canvasState = new OperateCanvasState
                {
                    Operation = DrawingOperation.DrawChart,
                    GraphicsOperation = operation,
                    NeedSendSynchronousData = needSendSynchronousData,
                };

            if (state is KLineState)
            {
                canvasState.DrawingType = DrawingType.KLineChart;
                canvasState.KLineState = (KLineState)state;
            }
            else if (state is TimeSharingState)
            {
                canvasState.DrawingType = DrawingType.TimeSharingChart;
                canvasState.TimeSharingState = (TimeSharingState)state;
            }

            CurrentDrawingCanvas.CurrentDrawingChart.DrawingOperationQueue.AddOperation(canvasState);
        }

        private int RequestKLineData(string code, KLinePeriod period, long time, int count, bool isForward = true)
        {
            // Flag is 0 only in ListenerWithNewPackage mode and 1 otherwise; KOrder follows
            // isForward.
            var request = new KLineRequest
            {
                KType = (byte)period,
                KNumber = count,
                KTime = time,
                MarketType = 1,
                KCode = code,
                KOrder = (byte)(isForward ? SortOrder.Forward : SortOrder.Back),
                Flag = CurrentBroadcastState == BroadcastState.ListenerWithNewPackage ? 0 : 1,
            };

            // The returned session ID is what the caller registers with the canvas state.
            return RequestData.GetInstance.RequestKLine(request);
        }

        private int RequestTimeSharingData(string code, long time, int count)
        {
            // Offset is count - 1, e.g. 2 gives 1; ReceiveRealtimeData is 0 only in
            // ListenerWithNewPackage mode.
            var request = new TimeSharingDataRequest
                {
                    Code = code,
                    StartTime = time,
                    Offset = count - 1,
                    DataType = 1,
                    ReceiveRealtimeData = (short)(CurrentBroadcastState == BroadcastState.ListenerWithNewPackage ? 0 : 1),
                };

            return RequestData.GetInstance.RequestTimeSharing(request);
        }

        private void OnRerequestData(object sender, GenericEventArgs<RequestDrawingData> e)
        {
            RequestDrawingData drawingData = e.Data;

            // The chart raises this event when it wants older data; the matching canvas state can
            // refuse, and then no request is sent.
            if ((drawingData.DrawingType == DrawingType.KLineChart && !kLineCanvasState.CanRequestAdditionalData())
                || (drawingData.DrawingType == DrawingType.TimeSharingChart && !timeSharingCanvasState.CanRequestAdditionalData()))
                return;

            switch (drawingData.DrawingType)
            {
                case DrawingType.KLineChart:
                    // Requests caused by the user's own scrolling always use the current period,
                    // RequestKLineExtraCount bars, the Left position and no synchronization.
                    drawingData.Period = CurrentKLinePeriod;
                    drawingData.Count = RequestKLineExtraCount;
                    drawingData.IsSynchronous = false;
                    break;
                case DrawingType.TimeSharingChart:
                    drawingData.Count = RequestTimeSharingExtraCount;
                    drawingData.IsSynchronous = false;
                    break;
            }

            drawingData.Position = DataPosition.Left;
            RerequestAdditionalData(drawingData);
        }

        private void RerequestAdditionalData(RequestDrawingData drawingData)
        {
            // A count of zero or less sends nothing, e.g. a time-sharing update whose total did
            // not grow.
            if (drawingData.Count <= 0)
                return;

            DrawingType drawingType = drawingData.DrawingType;
            int sessionId;
            switch (drawingType)
            {
                case DrawingType.KLineChart:
                    sessionId = RequestKLineData(drawingData.Code, drawingData.Period, drawingData.FirstItemDateTime,
                        drawingData.Count, !drawingData.IsBackward);
                    // Registered with false as the last argument, unlike the true of a full load,
                    // and with the caller's position and synchronization flag, which the response
                    // handler reads.
                    kLineCanvasState.AddRequest(sessionId, new RequestDataState { Position = drawingData.Position, IsSynchronous = drawingData.IsSynchronous }, false);
                    break;
                case DrawingType.TimeSharingChart:
                    sessionId = RequestTimeSharingData(drawingData.Code, drawingData.FirstItemDateTime, drawingData.Count);
                    timeSharingCanvasState.AddRequest(sessionId, new RequestDataState { Position = drawingData.Position, IsSynchronous = drawingData.IsSynchronous }, false);
                    break;
            }
        }

        protected virtual void OnChangeStockHandler(GenericEventArgs<string> e)
        {
            // CurrentCode changes only here, after the new request is already out, so the realtime
            // filters compare against the old code until this point.
            CurrentCode = e.Data;

            // Copied to a local so that a handler removed on another thread between the check and
            // the call does not cause a null call.
            EventHandler<GenericEventArgs<string>> handler = ChangeStockHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ManageAllControls(bool isShowMenu = true)
        {
            // Only a speaker may send synchronization data.
            CurrentSynchronizationManager.AllowSendSynchronizationData = CurrentBroadcastState == BroadcastState.Speaker;

            // BeginInvoke posts the UI changes, so they run after the caller returns. The K-line
            // panel is shown only for a K-line chart, and isShowMenu controls both the menu and
            // chart editing.
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        KLinePanel.Visibility = CurrentDrawingType == DrawingType.KLineChart
                            ? Visibility.Visible
                            : Visibility.Collapsed;
                        ChartMenu.Visibility = isShowMenu ? Visibility.Visible : Visibility.Collapsed;
                        CurrentDrawingCanvas.IsAllowedOperateChart = isShowMenu;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }));
        }

        private void ChartWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //设置缩放比

            var bg = this.FindName("ImageBackground");
            // Without a background image element, only the canvas clip is refreshed.
            if (bg == null)
            {
                CurrentDrawingCanvas.RefreshClip();
                return;
            }

            Image image = bg as Image;
            if (image == null || image.Source == null)
                return;

            var viewbox = this.FindName("ViewBoxContainer");
            if (viewbox == null)
                return;

            Viewbox viewBoxContainer = viewbox as Viewbox;
            if (viewBoxContainer == null)
                return;
            double width = viewBoxContainer.ActualWidth;
            double height = viewBoxContainer.ActualHeight;

            double imageWidth = image.Source.Width;
            double imageHeight = image.Source.Height;

            // The larger ratio is used, so the image covers the viewbox: an 800 by 600 viewbox
            // over a 400 by 400 image gives 2 and 1.5, so the scale is 2.
            double scale;
            if (width / imageWidth > height / imageHeight)
                scale = width / imageWidth;
            else
                scale = height / imageHeight;

            CurrentDrawingCanvas.ActualScale = scale;
        }

        private void DeleteAllGraphicsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            HelperFunctions.DeleteGraphics(CurrentDrawingCanvas, GraphicsType.UserPaint, true);
        }

        /// <summary>
        /// 画线保存为 XML 文件
        /// </summary>
        private void SaveDrawingsButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog suggests the current stock code as the file name.
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = "画线文件|*.xml", FileName = CurrentCode };
            if (dialog.ShowDialog() == true)
            {
                OperateDrawingsFile(() => CurrentDrawingCanvas.Save(dialog.FileName));
            }
        }

        private void LoadDrawingsButton_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "画线文件|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                OperateDrawingsFile(() => CurrentDrawingCanvas.Load(dialog.FileName));
            }
        }

        /// <summary>
        /// Only a DrawingCanvasException is shown to the user; any other exception propagates to
        /// the click handler's caller.
        /// </summary>
        private static void OperateDrawingsFile(Action operation)
        {
            try
            {
                operation();
            }
            catch (DrawingCanvasException ex)
            {
                MessageBox.Show("画线文件操作失败：" + ex.Message);
            }
        }

        private void ToolButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The button's Tag must hold a ToolType name, or Enum.Parse throws. Marking the
            // preview press as handled keeps the button from processing the press itself.
            CurrentDrawingCanvas.Tool = (ToolType)Enum.Parse(typeof(ToolType), ((ButtonBase)sender).Tag.ToString());
            e.Handled = true;
        }

        private void ComboIndex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // && binds tighter than ||: a listener in a broadcast room returns, and so does any
            // change made while NotRaiseChangeIndexEvent is set.
            if (IsInBroadcastRoom
                && (CurrentBroadcastState == BroadcastState.Listener
                || CurrentBroadcastState == BroadcastState.ListenerWithNewPackage)
                || NotRaiseChangeIndexEvent) return;

            // Position + 1 gives the IndexType value; selecting the current index again does
            // nothing.
            var index = (IndexType)(ComboIndex.SelectedIndex + 1);
            if (index == CurrentIndexType) return;

            CurrentIndexType = index;

            // The canvas state is cast to KLineState, and its change list is replaced with only
            // IndexChanged before it is sent.
            var state = (KLineState)CurrentDrawingCanvas.SynchronizationState;
            state.Index = (int)CurrentIndexType;
            state.Changes = new List<ChartChangeMode>() { ChartChangeMode.IndexChanged };
            CurrentDrawingCanvas.SynchronizationState = state;

            // The state is sent before the local redraw, which queues only the index drawing.
            CurrentDrawingCanvas.SendSynchronousData(state);
            DrawChart(DrawingType.KLineChart, state, OperateGraphicsType.DrawIndex);
        }

        private void ComboKLinePeriod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsInBroadcastRoom)
            {
                // Listeners in a broadcast room cannot change the period themselves.
                if (CurrentBroadcastState == BroadcastState.Listener
                || CurrentBroadcastState == BroadcastState.ListenerWithNewPackage)
                    return;
            }

            // Example: position 6 gives value 7, which is Weekly, and the swap turns it into
            // Daily.
            var period = (KLinePeriod)(ComboKLinePeriod.SelectedIndex + 1);

            if (KLinePeriod.Weekly == period)
            {
                period = KLinePeriod.Daily;
            }
            else if (KLinePeriod.Daily == period)
            {
                period = KLinePeriod.Weekly;
            }

            if (period == CurrentKLinePeriod) return;
            CurrentKLinePeriod = period;
            // A new period starts a fresh state and a fresh load of RequestKLineFirstCount bars;
            // the chart is rebuilt when the response arrives.
            CurrentDrawingCanvas.SynchronizationState = new KLineState(CurrentCode, (int)CurrentKLinePeriod, (int)CurrentIndexType);
            var sessionId = RequestKLineData(CurrentCode, CurrentKLinePeriod, 0, RequestKLineFirstCount);
            kLineCanvasState.InitData(CurrentCode, (int)CurrentKLinePeriod);
            kLineCanvasState.AddRequest(sessionId, new RequestDataState { Position = DataPosition.Current, IsSynchronous = false }, true);
        }

        private void OnFontColorClick(object sender, RoutedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null && FontColorContextMenu != null)
            {
                FontColorContextMenu.PlacementTarget = fe;
                FontColorContextMenu.Placement = PlacementMode.Bottom;
                FontColorContextMenu.IsOpen = true;
            }
        }

        private void OnFontColorContextMenuOpened(object sender, RoutedEventArgs e)
        {
            FontColorPicker.Reset();
        }

        private void FontColorPicker_OnSelectedColorChanged(object sender, Privovex.Controls.Others.SmithHtmlEditor.Views.PropertyChangedEventArgs<Color> e)
        {
            StockChartDrawingCanvas.ObjectColor = e.NewValue;
        }

        public void ManageBroadcastState(BroadcastState broadcastState, DrawingType broadcastType)
        {
            CurrentBroadcastState = broadcastState;

            // Always detached first, so switching between modes never subscribes the manager
            // twice; only the listener branch attaches it again.
            RequestData.GetInstance.SynchronizationDataReaded -= CurrentSynchronizationManager.OnReceiveSynchronousData;

            switch (broadcastState)
            {
                case BroadcastState.Speaker:

                    CurrentSynchronizationManager.StartSpeaking();
                    ManageAllControls();

                    // A speaker reloads the current stock so that the first response is drawn with
                    // sending on and carries StockChanged; a market view is not reloaded.
                    if (broadcastType != DrawingType.MarketView)
                    {
                        SwitchChart(CurrentCode, broadcastType);
                    }

                    PreviousBroadcastState = BroadcastState.Speaker;

                    break;
                case BroadcastState.Listener:
                case BroadcastState.ListenerWithNewPackage:

                    receiveSynchronizationDataQueue.Init();
                    CurrentSynchronizationManager.StartHearing();
                    RequestData.GetInstance.SynchronizationDataReaded += CurrentSynchronizationManager.OnReceiveSynchronousData;
                    // Because the state is no longer Speaker, ManageAllControls also clears
                    // AllowSendSynchronizationData here, and it hides the menu and editing.
                    ManageAllControls(false);
                    CurrentSynchronizationManager.StopWork();
                    PreviousBroadcastState = BroadcastState.Listener;
                    break;
                case BroadcastState.Observer:
                    // An observer only loses the menu and editing; its drawing is left as it is.
                    ManageAllControls(false);
                    break;
                case BroadcastState.None:
                    ManageAllControls();
                    // Leaving a broadcast shows the menu again and resets the canvas's state
                    // through InitState.
                    InitSynchronizationState();
                    CurrentSynchronizationManager.StopWork();
                    break;
            }
        }

        private void InitSynchronizationState()
        {
            var curState = CurrentDrawingCanvas.SynchronizationState;
            if (curState != null)
            {
                curState.InitState();
            }
        }

        private void OnSynchronouslyDrawCanvas(object sender, GenericEventArgs<SynchronizationState> e)
        {
            // Only listeners queue incoming states; in any other state they are dropped.
            if (CurrentBroadcastState != BroadcastState.Listener && CurrentBroadcastState != BroadcastState.ListenerWithNewPackage)
                return;

            receiveSynchronizationDataQueue.AddOperation(e.Data);
        }

        private void SynchronouslyDrawCanvas(SynchronizationState synchronizationState)
        {
            // Runs for each queued state on a listener. A first package or a stock change reloads
            // through SwitchChart, NewStockDataChanged requests only the items the presenter has
            // gained, and anything else is redrawn from the change list.
            var isFirstReceivedPackage = synchronizationState.IsFirstReceivedPackage;

            long startDateTime = 0;
            int totalCount = 0;

            SynchronizationStateBase curState;

            DrawingType type = synchronizationState.Type;
            switch (type)
            {
                case DrawingType.KLineChart:
                    curState = synchronizationState.KLineState;
                    // The previous state's start time and count are saved before the canvas takes
                    // the received state; they are the base for the gain computed below, and they
                    // stay 0 when there was no previous state.
                    var prevState = CurrentDrawingCanvas.SynchronizationState;

                    CurrentDrawingCanvas.SynchronizationState = synchronizationState.KLineState;

                    if (prevState != null)
                    {
                        startDateTime = prevState.StartDateTime;
                        totalCount = prevState.TotalCount;
                    }

                    break;
                case DrawingType.TimeSharingChart:
                    curState = synchronizationState.TimeSharingState;
                    prevState = CurrentDrawingCanvas.SynchronizationState;
                    CurrentDrawingCanvas.SynchronizationState = synchronizationState.TimeSharingState;

                    if (prevState != null)
                    {
                        startDateTime = prevState.StartDateTime;
                        totalCount = prevState.TotalCount;
                    }

                    break;
                default:
                    return;
            }

            var code = curState.Code;
            curState.IsSynchronous = true;
            curState.IsFirstReceivedPackage = isFirstReceivedPackage;
            var changes = curState.Changes;

            // A state without a code or a change list stops here, after it has already replaced
            // the canvas state.
            if (string.IsNullOrEmpty(code) || changes == null) return;

            if (isFirstReceivedPackage || changes.Contains(ChartChangeMode.StockChanged))
            {
                // The queue's work state is set to true before each request; the response handler
                // sets it back to false after drawing.
                receiveSynchronizationDataQueue.SetWorkState(true);
                SwitchChart(code, type, curState);
            }
            else if (changes.Contains(ChartChangeMode.NewStockDataChanged))
            {
                receiveSynchronizationDataQueue.SetWorkState(true);

                // Example: a previous total of 100 and a received total of 103 give a count of 3,
                // raised to 4 for K-line data, starting from the minute before the previous start
                // time; time-sharing steps back one day and keeps the plain difference.
                var result = type == DrawingType.KLineChart ? Time.GetPreviousMinute(startDateTime) : Time.GetPreviousDay(startDateTime);
                var count = curState.TotalCount - totalCount;

                if (type == DrawingType.KLineChart)
                    count += 1;

                var data = new RequestDrawingData
                {
                    DrawingType = type,
                    Position = DataPosition.Left,
                    Code = code,
                    FirstItemDateTime = result,
                    Count = count,
                    IsSynchronous = true,
                };

                if (type == DrawingType.KLineChart)
                {
                    // Only K-line requests need a period, taken from the received state's cycle.
                    data.Period = (KLinePeriod)synchronizationState.KLineState.Cycle;
                }

                RerequestAdditionalData(data);
            }
            else
            {
                DrawSynchronizationData(curState);
            }

            // In ListenerWithNewPackage mode, an OpenShotData change also asks for 5 K-line items
            // to the right of the time that GetSnapshotData returns for the state's end time; a
            // result of 0 or less sends nothing.
            if (changes.Contains(ChartChangeMode.OpenShotData) && CurrentBroadcastState == BroadcastState.ListenerWithNewPackage)
            {
                var lastTime = CurrentDrawingCanvas.CurrentDrawingChart.GetSnapshotData(curState.EndDateTime);
                if (lastTime > 0)
                {
                    RerequestAdditionalData(new RequestDrawingData
                    {
                        DrawingType = DrawingType.KLineChart,
                        Position = DataPosition.Right,
                        Code = code,
                        FirstItemDateTime = lastTime,
                        Count = 5,
                        Period = (KLinePeriod)synchronizationState.KLineState.Cycle,
                        IsBackward =true,
                        IsSynchronous = true,
                    });
                }
            }
        }
    }
}
