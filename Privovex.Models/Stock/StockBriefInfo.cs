/*
 * Data contract for a stock's brief listing: codes, names, a letter string and integer type
 * values, each bound to a lowercase key. StockClass reads stockcategory, so keep the Name strings
 * when renaming properties.
 */
using System.Runtime.Serialization;

namespace Privovex.Models.Stock
{
    [DataContract]
    public class StockBriefInfo
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "syscode")]
        public string SystemCode { get; set; }

        [DataMember(Name = "briefname")]
        public string BriefName { get; set; }

        [DataMember(Name = "letter")]
        public string Letter { get; set; }

        [DataMember(Name = "oncename")]
        public string OnceName { get; set; }

        [DataMember(Name = "stocktype")]
        public int StockType { get; set; }

        [DataMember(Name = "stockcategory")]
        public int StockClass { get; set; }

        [DataMember(Name = "flag")]
        public int Flag { get; set; }
    }
}
