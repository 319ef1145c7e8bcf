/*
 * Request shape for live market data: a byte IsReceive, an int kind number and a sequence of stock
 * codes.
 */
using System.Collections.Generic;

namespace Privovex.Models
{
    public struct ClientRequestLiveMarket
    {
        public byte IsReceive;
        public int KindNumber;
        public IEnumerable<StockCode> Stocks;
    }
}
