/*
 * Data contract for one real-time quote of a code. Open, high, low, close and previous close are
 * floats, and quote time, turnover and volume are longs. A float price carries about seven
 * significant digits.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct RealtimeKLineData
    {
        [DataMember(Name = "close")]
        public float Close;

        [DataMember(Name = "code")]
        public string Code;

        [DataMember(Name = "high")]
        public float High;

        [DataMember(Name = "lastClose")]
        public float LastClose;

        [DataMember(Name = "low")]
        public float Low;

        [DataMember(Name = "open")]
        public float Open;

        [DataMember(Name = "quoteTime")]
        public long QuoteTime;

        [DataMember(Name = "turnover")]
        public long Turnover;

        [DataMember(Name = "volume")]
        public long Volume;
    }
}
