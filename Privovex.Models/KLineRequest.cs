/*
 * Data contract for requesting K-line data for one code. Each field is sent under its short
 * lowercase key, such as knum for KNumber, korder for KOrder and mtype for MarketType.
 */
using System.Runtime.Serialization;

namespace Privovex.Models
{
    [DataContract]
    public struct KLineRequest
    {
        [DataMember(Name = "flag")]
        public int Flag;

        [DataMember(Name = "kcode")]
        public string KCode;

        [DataMember(Name = "knum")]
        public int KNumber;

        [DataMember(Name = "korder")]
        public byte KOrder;

        [DataMember(Name = "ktime")]
        public long KTime;

        [DataMember(Name = "ktype")]
        public byte KType;              // 1.分钟图，2.5分钟图，3.15分钟图，4.30分钟图，5.60分钟图，6.日线图，7.周线图，8.月线图

        [DataMember(Name = "mtype")]
        public byte MarketType;
    }
}
