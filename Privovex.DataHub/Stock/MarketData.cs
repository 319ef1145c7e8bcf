/*
 * Keeps the latest quotes, index quotes and per-code tick-by-tick deal lists in one lazily created
 * shared instance. Its public handlers take incoming batches. Quote batches are merged into
 * StockItemList by code and then re-raised through MarketDataChangedHandler. Index batches replace
 * StockIndexList without any event. Deal batches are appended per code before
 * DealStreamDataChangedHandler fires. Empty quote or index batches are ignored and raise nothing.
 */
using System;
using System.Collections.Generic;
using Privovex.Models.EventArg;
using Privovex.Models.Market;
using Privovex.Models.Stock;

namespace Privovex.DataHub.Stock
{
    public class MarketData
    {
        private static MarketData instance;
        private readonly Dictionary<string, List<DealStreamItem>> dealStreamList = new Dictionary<string, List<DealStreamItem>>();

        #region constructor

        private MarketData()
        {
        }

        public static MarketData GetInstance
        {
            get { return instance ?? (instance = new MarketData()); }
        }

        #endregion

        #region properties

        public List<StockInfo> StockItemList { get; set; }

        public List<StockBaseInfo> StockIndexList { get; set; }

        /// <summary>
        ///     当日逐笔成交数据（数据库中最近的5000条数据，所以要和实时的数据合并）
        /// </summary>
        public Dictionary<string, List<DealStreamItem>> DealStreamList
        {
            // Created with the instance, so every caller and the lock in AddDealStreamToList share
            // one dictionary.
            get { return dealStreamList; }
        }

        #endregion

        #region events

        public event EventHandler<GenericEventArgs<List<StockInfo>>> MarketDataChangedHandler;

        protected virtual void OnMarketDataChangedHandler(GenericEventArgs<List<StockInfo>> e)
        {
            // The delegate is copied first, so a subscriber removed between the null check and the
            // call cannot cause a NullReferenceException.
            EventHandler<GenericEventArgs<List<StockInfo>>> handler = MarketDataChangedHandler;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<GenericEventArgs<ResponseDealStreams>> DealStreamDataChangedHandler;

        protected virtual void OnDealStreamDataChangedHandler(GenericEventArgs<ResponseDealStreams> e)
        {
            EventHandler<GenericEventArgs<ResponseDealStreams>> handler = DealStreamDataChangedHandler;
            if (handler != null) handler(this, e);
        }

        #endregion

        #region event handlers

        public void OnLiveMarketDataReaded(object sender, GenericEventArgs<List<StockInfo>> e)
        {
            var list = e.Data;
            if (list.Count == 0)
            {
                return;
            }

            UpdateCurrentMarketDatas(list);
            // Subscribers get the incoming batch, not the merged StockItemList.
            OnMarketDataChangedHandler(new GenericEventArgs<List<StockInfo>>(list));
        }

        public void OnLiveIndexMarketDataReaded(object sender, GenericEventArgs<List<StockBaseInfo>> e)
        {
            var list = e.Data;
            if (list.Count == 0)
            {
                return;
            }

            // The whole list is replaced rather than merged by code, as quotes are.
            StockIndexList = e.Data;
        }

        public void OnDealStreamsDataReaded(object sender, GenericEventArgs<ResponseDealStreams> e)
        {
            AddDealStreamToList(e.Data);
            // The event fires even when the batch was empty or was discarded by
            // AddDealStreamToList.
            OnDealStreamDataChangedHandler(new GenericEventArgs<ResponseDealStreams>(e.Data));
        }

        #endregion

        /// <summary>
        ///     添加逐笔成交数据
        /// </summary>
        /// <param name="dealStreams"> </param>
        private void AddDealStreamToList(ResponseDealStreams dealStreams)
        {
            List<DealStreamItem> newList;

            if (dealStreams.Items.Count == 0)
            {
                return;
            }

            // The lock on the shared dictionary keeps concurrent batches from interleaving the
            // check-then-add below.
            lock (DealStreamList)
            {
                if (!DealStreamList.ContainsKey(dealStreams.Code))
                {
                    // The first batch for a code is stored as the incoming list object itself.
                    DealStreamList[dealStreams.Code] = dealStreams.Items;
                    return;
                }

                var oldList = DealStreamList[dealStreams.Code];
                newList = dealStreams.Items;

                var oldLast = oldList[oldList.Count - 1];
                var newFirst = newList[0];
                // A batch is appended only when it starts after the stored tail; otherwise the
                // whole batch is dropped. For example, with a stored last Index of 100, a batch
                // starting at 101 is appended, while one starting at 100 or lower is discarded,
                // even if it runs past 100.
                if (oldLast.Index < newFirst.Index)
                {
                    DealStreamList[dealStreams.Code].AddRange(dealStreams.Items);
                }
            }
        }

        /// <summary>
        ///     更新行情数据
        /// </summary>
        /// <param name="list"> </param>
        private void UpdateCurrentMarketDatas(List<StockInfo> list)
        {
            var current = StockItemList;
            if (null == current)
            {
                // With no list yet, the incoming list object becomes the store.
                StockItemList = list;
                return;
            }

            // Each lookup is a linear scan, so merging n incoming quotes into m stored ones takes
            // about n times m comparisons.
            foreach (var stockInfo in list)
            {
                // Matching is by code. An incoming item that matches nothing is appended;
                // otherwise it replaces the stored entry in place.
                var index = current.FindIndex(item => item.Code == stockInfo.Code);
                if (index < 0)
                {
                    StockItemList.Add(stockInfo);
                }
                else
                {
                    current[index] = stockInfo;
                }
            }

            StockItemList = current;
        }
    }
}
