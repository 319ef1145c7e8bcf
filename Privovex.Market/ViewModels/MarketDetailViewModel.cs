/*
 * Drives the detail pane for one selected stock: the quote header, the five-level order book and a
 * running list of trade records. It listens to the MarketData singleton, and each quote push or
 * trade push is filtered to CurrentCode before it reaches the bound collections. ChangeStock
 * resets all per-stock state and then refills it from MarketData's cached snapshots.
 * HasUpdatedDealStreamFromMarket stays false until a first batch of trades is loaded, and live
 * trade pushes are ignored until then. Toggling the custom-list flag persists through
 * CustomStockService and notifies listeners through AddToCustomListHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Privovex.DataHub.General;
using Privovex.DataHub.Stock;
using Privovex.Market.Others;
using Privovex.Market.Views;
using Privovex.Models.EventArg;
using Privovex.Models.Market;
using Privovex.Models.Stock;
using Privovex.Utilities.Common;

namespace Privovex.Market.ViewModels
{
    public class MarketDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing delegate for AddToCustomListHandler. The accessors replace it with a new
        /// combined delegate rather than mutating it, so a copy read into a local always holds a
        /// complete invocation list.
        /// </summary>
        private EventHandler<GenericEventArgs<string, bool>> addToCustomListHandler;
        /// <summary>
        /// Guards UpdateDealStreams. It is a different lock from the lock(this) in ChangeStock, so
        /// ChangeStock holds both while it calls down into UpdateDealStreams.
        /// </summary>
        private readonly object lockObject = new object();
        public MarketDetailViewModel()
        {
            // 注册市场数据变化的事件处理。
            MarketData.GetInstance.MarketDataChangedHandler+=OnMarketDataChanged;
            // Both subscriptions are removed in OnDispose. Until then the singleton's events keep
            // this view model reachable.
            MarketData.GetInstance.DealStreamDataChangedHandler += OnDealStreamDataChanged;
            Init();
        }
        #region 市场行情数据
        /// <summary>
        ///  股票数据
        /// </summary>
        public StockInfoViewModel MarketInfo
        {
            get
            {
                return marketInfo;
            }
            set
            {
                // Replaced wholesale on each quote update rather than edited in place. Null means
                // no quote for CurrentCode yet, which disables AddToCustomCommand and makes
                // UpdateDealStreams return false.
                marketInfo = value;
                this.OnPropertyChanged("MarketInfo");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// 是否是自选股 
        /// </summary>
        public bool? IsCustomedStock 
        {
            get
            {
                return isCustomedStock;
            }

            set
            {
                // Raises the notification only on a real change, so assigning the same value again
                // causes no rebinding.
                if (isCustomedStock != value)
                {
                    isCustomedStock = value;
                    OnPropertyChanged("IsCustomedStock");
                }
            }
        }
        /// <summary>
        /// Supplies the Dispatcher used to insert large live trade batches one item at a time.
        /// While it is null, those batches are not added.
        /// </summary>
        public DealStreamControl CurrentDealStreamControl { get; set; }

        public ObservableCollectionEx<FiveRecordViewModel> SellFiveRecords { get; set; }
        public ObservableCollectionEx<FiveRecordViewModel> BuyFiveRecords { get; set; }
        public ObservableCollectionEx<DealStreamItem> DealStreams { get; set; }
        public string StockName { get; set; }
        public string CurrentCode
        {
            get
            {
                return currentCode;
            }
            set
            {
                if (currentCode != value)
                {
                    currentCode = value;
                    // StockName has no notifying setter of its own, so it is refreshed here and
                    // announced right after CurrentCode.
                    StockName = Privovex.DataHub.General.StockHelper.GetStockName(currentCode);
                    OnPropertyChanged("CurrentCode");
                    OnPropertyChanged("StockName");
                }
            }
        } 

        /// <summary>
        ///  没有成功获取行情明细之前，一直从行情数据获取成交明细
        /// </summary>
        private bool HasUpdatedDealStreamFromMarket { get; set; }
        #endregion

        #region Commands

        public ICommand AddToCustomCommand
        {
            get
            {
                if (addToCustomCommand == null)
                {
                    // Created lazily on first read. The command is enabled only while MarketInfo
                    // is non-null.
                    addToCustomCommand = new RelayCommand(OnAddToCustomCommand, para => CanAddToCustom);
                }
                return addToCustomCommand;
            }
        }
        public event EventHandler<GenericEventArgs<string,bool>> AddToCustomListHandler
        {
            add
            {
                EventHandler<GenericEventArgs<string, bool>> handler;
                EventHandler<GenericEventArgs<string, bool>> curHandler = addToCustomListHandler;
                do
                {
                    // Lock-free add: the combined list is published only if no other thread
                    // replaced the field since it was read.
                    handler = curHandler;
                    EventHandler<GenericEventArgs<string, bool>> newHandler =
                        (EventHandler<GenericEventArgs<string, bool>>)Delegate.Combine(handler, value);
                    // CompareExchange returns the value it found. If another thread changed
                    // addToCustomListHandler in the meantime, the loop rebuilds the combined
                    // delegate from that newer value.
                    curHandler = System.Threading.Interlocked.CompareExchange(ref addToCustomListHandler, newHandler, handler);
                } while (curHandler != handler);
            }
            // Mirrors add, using Delegate.Remove inside the same compare-and-retry loop.
            remove
            {
                EventHandler<GenericEventArgs<string, bool>> handler;
                EventHandler<GenericEventArgs<string, bool>> curHandler = addToCustomListHandler;
                do
                {
                    handler = curHandler;
                    var newHandler = (EventHandler<GenericEventArgs<string, bool>>)Delegate.Remove(handler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref addToCustomListHandler, newHandler, handler);
                } while (curHandler != handler);
            }

        }
        #endregion
        #region Methods
        /// <summary>
        ///  当市场上收到新数据时，会通过此事件处理使用新的数据刷新界面。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMarketDataChanged(object sender, GenericEventArgs<List<StockInfo>> e)
        {
            // Quote pushes are ignored until a stock has been chosen.
            if (string.IsNullOrEmpty(CurrentCode))
            {
                return;
            }
            // UpdateMarketData looks for CurrentCode in the pushed list, so a push without that
            // code changes nothing.
            UpdateMarketData(e.Data);
        }

        /// <summary>
        ///  收到当前股票的成交明细时，追加到成交明细列表。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDealStreamDataChanged(object sender, GenericEventArgs<ResponseDealStreams> e)
        {
            // Drops live trade pushes for other codes, and any that arrive before the first batch
            // was loaded from the cache. The cached load in UpdateMarketData covers the start of
            // the list.
            if (CurrentCode == e.Data.Code && HasUpdatedDealStreamFromMarket)
            {
                UpdateDealStreams(e.Data.Items);
            }
        }

        /// <summary>
        /// 改变股票
        /// </summary>
        /// <param name="code"></param>
        public void ChangeStock(string code)
        {
            // Runs the whole reset-and-reload under one lock, so two stock switches cannot
            // interleave.
            lock (this)
            {
                this.CurrentCode = code;
                IsCustomedStock = StockHelper.IsCustomedStock(code);
                // Reset so that UpdateMarketData retries the initial trade load for the new code.
                HasUpdatedDealStreamFromMarket = false;
                MarketInfo = null;
                // A fresh HandicapFiveRecords overwrites all ten rows, so the previous stock's
                // order book does not linger.
                UpdateFiveRecords(new HandicapFiveRecords());
                DealStreams.Clear();
                // Pulls from the cached snapshot instead of waiting for the next push. If the code
                // is found, this also sets MarketInfo and may load trades.
                UpdateMarketData(MarketData.GetInstance.StockItemList);
                // A second attempt whose result is discarded. If the previous call already loaded
                // trades, this one returns false at the index check, because the held last Index
                // is not below the first cached one.
                UpdateDealStreams();
            }
        }

        private void UpdateMarketData(IEnumerable<StockInfo> list)
        {
            if (list == null)
            {
                return;
            } 
            // Only the first entry with a matching Code is used. If none matches, nothing changes.
            var info = list.FirstOrDefault(k => k.Code == CurrentCode);
            if (info != null )
            {
                MarketInfo = new StockInfoViewModel(new StockSkeleton(info.Code){Stock = info});
                UpdateFiveRecords(info.FiveRecords);
                // Retries on every quote until one load succeeds. After that, live pushes take
                // over through OnDealStreamDataChanged.
                if (!HasUpdatedDealStreamFromMarket)
                {
                    HasUpdatedDealStreamFromMarket = UpdateDealStreams();
                }
            }
        }

        /// <summary>
        /// 更新获取到的数据。
        /// </summary>
        /// <param name="items">如果是市场上返回的数据是市场接口返回的,否则默认从市场数据取。</param>
        private bool UpdateDealStreams(List<DealStreamItem> items = null)
        {
            // Called from event handlers and from ChangeStock. The lock keeps the ordering check
            // and the append together as one step.
            lock (lockObject)
            {
                // Trades wait for a quote. With MarketInfo null the method reports false, and
                // UpdateMarketData tries again on a later quote.
                if (MarketInfo == null)
                {
                    return false;
                }

                // 1. 优先使用市场接口返回的成交明细数据
                if (items == null)
                {
                    // No items passed means the initial load, taken from MarketData's per-code
                    // cache.
                    var dict = MarketData.GetInstance.DealStreamList;
                    if (dict.ContainsKey(CurrentCode))
                    {
                        items = dict[CurrentCode];
                    }
                }
                if ( items == null || items.Count == 0)
                {
                    return false;
                }
                // -1 stands for an empty list, so any batch whose first Index is 0 or more is
                // accepted.
                int index = -1;
                if (DealStreams.Count != 0)
                {
                    var lastItem = DealStreams[DealStreams.Count - 1];
                    index = lastItem.Index;
                }
                // Only the first incoming item is compared with the last held one. If the held
                // last Index is 57, a batch starting at 57 is rejected whole and one starting at
                // 58 is appended whole.
                if (index >= items[0].Index)
                {
                    return false;
                }
                // Small batches and the initial load go in with one AddRange. A live batch of 100
                // or more items is posted item by item at ApplicationIdle priority, so the UI
                // thread inserts them when it is idle.
                if (items.Count < 100 || !HasUpdatedDealStreamFromMarket)
                {
                    DealStreams.AddRange(items);
                }
                else
                {
                    // Without a control there is no Dispatcher to post to. The items are not
                    // added, but the method still returns true.
                    if (CurrentDealStreamControl != null)
                    {
                        foreach (var item in items)
                        {
                            CurrentDealStreamControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new ParameterizedThreadStart(AddItem), item);
                        }
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Runs on the control's Dispatcher. The object argument is the DealStreamItem passed to
        /// BeginInvoke.
        /// </summary>
        private void AddItem(object obj)
        {
            var item = (DealStreamItem)obj;
            DealStreams.Add(item);
        }


        /// <summary>
        /// 更新买卖五
        /// </summary>
        /// <param name="records"></param>
        private void UpdateFiveRecords(HandicapFiveRecords records)
        {
            // Sell rows run from level 5 at index 0 down to level 1 at index 4, matching the names
            // set in Init, so the best ask sits next to the best bid.
            SellFiveRecords[0].Price = records.Sell5;
            SellFiveRecords[0].Volume = records.SellVolume5;
            SellFiveRecords[1].Price = records.Sell4;
            SellFiveRecords[1].Volume = records.SellVolume4;
            SellFiveRecords[2].Price = records.Sell3;
            SellFiveRecords[2].Volume = records.SellVolume3;
            SellFiveRecords[3].Price = records.Sell2;
            SellFiveRecords[3].Volume = records.SellVolume2;
            SellFiveRecords[4].Price = records.Sell1;
            SellFiveRecords[4].Volume = records.SellVolume1;
            // Buy rows run the other way, from level 1 at index 0 to level 5 at index 4.
            BuyFiveRecords[0].Price = records.Buy1;
            BuyFiveRecords[0].Volume = records.BuyVolume1;
            BuyFiveRecords[1].Price = records.Buy2;
            BuyFiveRecords[1].Volume = records.BuyVolume2;
            BuyFiveRecords[2].Price = records.Buy3;
            BuyFiveRecords[2].Volume = records.BuyVolume3;
            BuyFiveRecords[3].Price = records.Buy4;
            BuyFiveRecords[3].Volume = records.BuyVolume4;
            BuyFiveRecords[4].Price = records.Buy5;
            BuyFiveRecords[4].Volume = records.BuyVolume5;
        }
        /// <summary>
        /// 事件处理。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAddToCustomListHandler(GenericEventArgs<string, bool> e)
        {
            // Copying the field first means a concurrent remove cannot turn it null between the
            // check and the call.
            EventHandler<GenericEventArgs<string, bool>> handler = addToCustomListHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
        private void Init()
        {
            // Exactly five rows per side. UpdateFiveRecords indexes 0 to 4 directly.
            var list = new List<FiveRecordViewModel>()
                                    {
                                        new FiveRecordViewModel(){Name = "卖5"}, new FiveRecordViewModel(){Name="卖4"},
                                        new FiveRecordViewModel(){Name = "卖3"}, new FiveRecordViewModel(){Name="卖2"},
                                        new FiveRecordViewModel(){Name="卖1" }
                                    };
            SellFiveRecords = new ObservableCollectionEx<FiveRecordViewModel>(list);
            list = new List<FiveRecordViewModel>
                       {
                           new FiveRecordViewModel() {Name = "买1"}, new FiveRecordViewModel() {Name = "买2"},
                           new FiveRecordViewModel() {Name = "买3"}, new FiveRecordViewModel() {Name = "买4"},
                           new FiveRecordViewModel() {Name = "买5"}
                       };
            BuyFiveRecords = new ObservableCollectionEx<FiveRecordViewModel>(list);
            DealStreams = new ObservableCollectionEx<DealStreamItem>();
        }
        #region RelayCommand
        private RelayCommand addToCustomCommand;
        private bool? isCustomedStock;
        private StockInfoViewModel marketInfo;
        private string currentCode;
        private void OnAddToCustomCommand(object para)
        {
            // The pane flag and the quote's own flag are toggled separately, and both change even
            // when the code below turns out to be empty.
            IsCustomedStock = !IsCustomedStock;
            MarketInfo.IsCustomedStock = !MarketInfo.IsCustomedStock;
            var code = MarketInfo.Code;
            if (string.IsNullOrEmpty(code))
            {
                return;
            }
            // The stored state follows MarketInfo.IsCustomedStock, while listeners receive the
            // pane's IsCustomedStock value.
            CustomStockService.UpdateCustomedStocks(new List<string>(){code}, MarketInfo.IsCustomedStock);
            OnAddToCustomListHandler(new GenericEventArgs<string, bool>(code, IsCustomedStock.Value));
        }
        private bool CanAddToCustom
        {
            get 
            {
                return MarketInfo != null;
            }
        } 
        #endregion

        /// <summary>
        /// Detaches from both singleton events subscribed in the constructor.
        /// </summary>
        protected override void OnDispose()
        {
            MarketData.GetInstance.MarketDataChangedHandler -= OnMarketDataChanged;
            MarketData.GetInstance.DealStreamDataChangedHandler -= OnDealStreamDataChanged;
        }
    }
}
