/*
 * Reply that pairs a code with its list of K-line entries; KType and MarketType are bytes, as in
 * KLineRequest.
 */
using System.Collections.Generic;

namespace Privovex.Models
{
    public struct KLineResponse
    {
        public string Code;

        public List<KLineInfo> KLineData;

        public byte KType;              // 1.分钟图，2.5分钟图，3.15分钟图，4.30分钟图，5.60分钟图，6.日线图，7.周线图，8.月线图

        public byte MarketType;
    }
}
