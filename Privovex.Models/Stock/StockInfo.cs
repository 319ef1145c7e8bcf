/*
 * Plain stock snapshot classes with no data-contract attributes. StockBaseInfo holds a code, a
 * name, a market type, totals and one KLineInfo. StockInfo extends it with five-level order data
 * in HandicapFiveRecords, total ask and bid volumes, a trade count and two price limits.
 */
using System;

namespace Privovex.Models.Stock
{
    public class StockBaseInfo
    {
        public KLineInfo KLineInfo { get; set; }
        public String Code { get; set; }
        public String CodeName { get; set; }
        public int MarketType { get; set; }
        /// <summary>
        /// Turnover and Volume are 64-bit, unlike the int per-level volumes in HandicapFiveRecords.
        /// </summary>
        public Int64 Turnover { get; set; }
        public Int64 Volume { get; set; }
    }

    /// <summary>
    /// Five price levels per side; each price matches the volume with the same suffix, so Buy3 goes
    /// with BuyVolume3.
    /// </summary>
    public class HandicapFiveRecords
    {
        public float Buy1 { get; set; }
        public float Buy2 { get; set; }
        public float Buy3 { get; set; }
        public float Buy4 { get; set; }
        public float Buy5 { get; set; }
        public int BuyVolume1 { get; set; }
        public int BuyVolume2 { get; set; }
        public int BuyVolume3 { get; set; }
        public int BuyVolume4 { get; set; }
        public int BuyVolume5 { get; set; }
        public float Sell1 { get; set; }
        public float Sell2 { get; set; }
        public float Sell3 { get; set; }
        public float Sell4 { get; set; }
        public float Sell5 { get; set; }
        public int SellVolume1 { get; set; }
        public int SellVolume2 { get; set; }
        public int SellVolume3 { get; set; }
        public int SellVolume4 { get; set; }
        public int SellVolume5 { get; set; }
    }

    public class StockInfo : StockBaseInfo
    {
        public HandicapFiveRecords FiveRecords { get; set; }
        public Int64 TotalAskVolume { get; set; }
        public Int64 TotalBidVolume { get; set; }
        public int TradeNumber { get; set; }
        public float HighLimited { get; set; }
        public float LowLimited { get; set; }
    }
}
