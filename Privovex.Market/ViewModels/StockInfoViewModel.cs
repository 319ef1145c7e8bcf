/*
 * Presents one StockInfo record to WPF bindings. Code, Name, StockClass and IsCustomedStock are
 * copied from a StockSkeleton once, at construction. The price, volume and order-book properties
 * read and write straight through to the wrapped record, its KLineInfo and its FiveRecords. Each
 * of those setters raises a notification for itself and for the derived values that depend on it.
 * ChangedPrice, AmplitudeScope and ChangedScope are recomputed on every read.
 */
using Privovex.DataHub.Stock;
using Privovex.DataHub.General;
using Privovex.Models.Stock;
using Privovex.Models.GlobalDefines;
using Privovex.Utilities.Common;

namespace Privovex.Market.ViewModels
{
    /// <summary>
    /// 股票基本
    /// </summary>
    public class StockInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Unlike the quote values, this flag lives in the view model, so toggling it leaves the
        /// wrapped StockInfo unchanged.
        /// </summary>
        private bool isCustomedStock;

        public StockInfoViewModel(StockSkeleton stockSkeleton)
        {
            // Every read-through property dereferences this record, so stockSkeleton.Stock must be
            // non-null for those properties to work.
            CurrentStockInfo = stockSkeleton.Stock;
            Code = stockSkeleton.Code;
            Name = stockSkeleton.Name;
            StockClass = stockSkeleton.StockClass;
            IsCustomedStock = stockSkeleton.IsCustomedStock;
        }
        /// <summary>
        /// Private, so bindings reach the record only through the properties below.
        /// </summary>
        private StockInfo CurrentStockInfo { get; set; }

        public bool IsCustomedStock
        {
            get
            {
                return isCustomedStock;
            }
            set
            {
                isCustomedStock = value;
                OnPropertyChanged("IsCustomedStock");
            }
        }
    
        public StockClass StockClass { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Read-only pass-through, and no notification is ever raised for it.
        /// </summary>
        public int MarketType
        {
            get
            {
                return CurrentStockInfo.MarketType;
            }

        }
        /// <summary>
        /// Volume and Turnover notify only themselves, since no derived value reads them.
        /// </summary>
        public long Volume
        {
            get
            {
                return CurrentStockInfo.Volume;
            }
            set
            {
                CurrentStockInfo.Volume = value;
                OnPropertyChanged("Volume");
            }
        }
        public long Turnover
        {
            get
            {
                return CurrentStockInfo.Turnover;
            }
            set
            {
                CurrentStockInfo.Turnover = value;
                OnPropertyChanged("Turnover");
            }
        }
        /// <summary>
        ///  涨跌额
        /// </summary>
        public float ChangedPrice
        {
            get
            {
                // A ClosedPrice of 10.50 and a LastClosedPrice of 10.20 give 0.30 before
                // CommonFuntions.TrimDecimal is applied. Setting either price raises ChangedPrice.
                return CommonFuntions.TrimDecimal(ClosedPrice - LastClosedPrice);
            }
        }

        /// <summary>
        ///  振幅。
        /// </summary>
        public float AmplitudeScope
        {
            get
            {
                // Returns 0 when yesterday's close is within 0.001 of zero, so the division is
                // skipped. The result is a fraction, not a percent: high 10.8, low 10.2 and
                // yesterday's close 10.0 give 0.6 / 10.0 = 0.06.
                return (System.Math.Abs(LastClosedPrice) < 0.001) ? 0 : (MaxPrice - MinPrice) / LastClosedPrice;
            }
        }
        /// <summary>
        /// 涨跌幅
        /// </summary>
        public float ChangedScope
        {
            get
            {
                // Same zero guard as AmplitudeScope, but scaled to percent: 0.30 / 10.20 * 100 ≈
                // 2.94.
                return (System.Math.Abs(LastClosedPrice) < 0.001) ? 0 : ChangedPrice / LastClosedPrice * 100;
            }
        }
        #region 五档明细
        /// <summary>
        /// Only level 1 of each side is exposed here, read from the record's FiveRecords.
        /// </summary>
        public float BuyPrice
        {
            get
            {
                return CurrentStockInfo.FiveRecords.Buy1;
            }
            set
            {
                CurrentStockInfo.FiveRecords.Buy1 = value;
                OnPropertyChanged("BuyPrice");
            }
        }
        public float SellPrice
        {
            get
            {
                return CurrentStockInfo.FiveRecords.Sell1;
            }
            set
            {
                CurrentStockInfo.FiveRecords.Sell1 = value;
                OnPropertyChanged("SellPrice");
            }
        }
        #endregion
        #region 股票行情信息

        /// <summary>
        /// 昨收盘价格
        /// </summary>
        public float LastClosedPrice
        {
            get
            {
                return this.CurrentStockInfo.KLineInfo.LastClosedPrice;
            }
            set
            {
                this.CurrentStockInfo.KLineInfo.LastClosedPrice = value;
                OnPropertyChanged("LastClosedPrice");
                // The derived values that read LastClosedPrice are raised too, so their bindings
                // refresh.
                OnPropertyChanged("ChangedPrice");
                OnPropertyChanged("ChangedScope");
                OnPropertyChanged("AmplitudeScope");
            }
        }

        /// <summary>
        /// 今开价格
        /// </summary>
        public float OpeningPrice
        {
            get
            {
                return CurrentStockInfo.KLineInfo.OpeningPrice;
            }
            set
            {
                CurrentStockInfo.KLineInfo.OpeningPrice = value;
                OnPropertyChanged("OpeningPrice");
            }
        }

        /// <summary>
        /// 今收价格
        /// </summary>
        public float ClosedPrice
        {
            get
            {
                // Backed by KLineInfo.LastPrice rather than by a separate closing field.
                return CurrentStockInfo.KLineInfo.LastPrice;
            }
            set
            {
                CurrentStockInfo.KLineInfo.LastPrice = value;
                OnPropertyChanged("ClosedPrice");
                // 因为今收价格的变化会导致涨跌幅变化
                OnPropertyChanged("ChangedPrice");
                OnPropertyChanged("ChangedScope");
                OnPropertyChanged("AmplitudeScope");
            }
        }

        /// <summary>
        /// 最高价格
        /// </summary>
        public float MaxPrice
        {
            get
            {
                return CurrentStockInfo.KLineInfo.MaxPrice;
            }
            // High and low feed only AmplitudeScope, so that is the only derived value
            // re-announced.
            set
            {
                CurrentStockInfo.KLineInfo.MaxPrice = value;
                OnPropertyChanged("MaxPrice");
                OnPropertyChanged("AmplitudeScope");
            }
        }

        /// <summary>
        ///  最低价格。
        /// </summary>
        public float MinPrice
        {
            get
            {
                return CurrentStockInfo.KLineInfo.MinPrice;
            }
            set
            {
                CurrentStockInfo.KLineInfo.MinPrice = value;
                OnPropertyChanged("MinPrice");
                OnPropertyChanged("AmplitudeScope");
            }
        }
        public long ChangeTime
        {
            get
            {
                // Exposes KLineInfo.Timestamp as is, with no conversion.
                return CurrentStockInfo.KLineInfo.Timestamp;
            }
            set
            {
                CurrentStockInfo.KLineInfo.Timestamp = value;
                OnPropertyChanged("ChangeTime");
            }
        }
        #endregion 股票行情信息
    }
}
