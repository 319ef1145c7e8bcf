/*
 * Merges time-ordered market data: in K-line lists the later list wins where timestamps overlap,
 * and time-sharing days are added without repeating a day.
 */
using System.Collections.Generic;
using System.Linq;
using Privovex.Models;
using Privovex.Models.Market;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 合并按时间排列的行情数据
    /// </summary>
    public static class ConcatArray
    {
        /// <summary>
        /// 较早的 K 线接在现有 K 线之前，与现有时间重叠的部分舍去
        /// </summary>
        public static List<KLineInfo> LeftConcatKLineArray(List<KLineInfo> older, List<KLineInfo> current)
        {
            // Forwards unchanged, so older bars from the first timestamp of current onward are
            // dropped.
            return RightConcatKLineArray(older, current);
        }

        /// <summary>
        /// right 接在 left 之后，left 中不早于 right 第一根的部分由 right 取代
        /// </summary>
        public static List<KLineInfo> RightConcatKLineArray(List<KLineInfo> left, List<KLineInfo> right)
        {
            // A null left acts as empty; a null or empty right returns a copy of left.
            left = left ?? new List<KLineInfo>();
            if (right == null || right.Count == 0)
            {
                return left.ToList();
            }

            var first = right[0].Timestamp;
            // Left at 1,2,3 plus right at 3,4 gives 1,2,3,4, with bar 3 taken from right.
            return left.Where(k => k.Timestamp < first).Concat(right).ToList();
        }

        /// <summary>
        /// 分时数据按日新到旧排列：较早的日子（服务器按旧到新给出）接在 whole 之后，已有的日子舍去
        /// </summary>
        public static IEnumerable<TimeSharingBaseInfo> ConcatTimeSharingArray(this List<TimeSharingBaseInfo> olderDays, List<TimeSharingBaseInfo> whole)
        {
            // Older days not already in whole are sorted newest first and placed after whole.
            return whole.Concat(olderDays.Where(day => whole.All(w => w.Timestamp != day.Timestamp)).OrderByDescending(day => day.Timestamp));
        }
    }
}
