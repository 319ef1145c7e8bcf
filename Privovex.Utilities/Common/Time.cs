/*
 * Converts between Unix millisecond timestamps and local DateTime values and formats them. The
 * previous-minute and previous-day helpers round-trip through local time, so they step by the
 * local clock.
 */
using System;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 时间戳（Unix 毫秒）与本地时间的转换
    /// </summary>
    public static class Time
    {
        public static long DateTimeToUnixLong(DateTime time)
        {
            // A Utc DateTime keeps its instant, while Local or Unspecified kinds are read with the
            // machine's local offset.
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        public static DateTime UnixLongToDateTime(long timestamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).LocalDateTime;
        }

        /// <summary>
        /// 零点的时间为“yyyy/MM/dd”，其余为“yyyy/MM/dd HH:mm”
        /// </summary>
        public static string GetTimeString(long timestamp)
        {
            var time = UnixLongToDateTime(timestamp);
            // Only an exact local midnight, to the millisecond, drops the clock part; one
            // millisecond later the HH:mm part already shows.
            return time.ToString(time.TimeOfDay == TimeSpan.Zero ? "yyyy/MM/dd" : "yyyy/MM/dd HH:mm");
        }

        public static string GetDateTimeString(long timestamp)
        {
            return UnixLongToDateTime(timestamp).ToString("MM/dd HH:mm");
        }

        public static long GetPreviousMinute(long timestamp)
        {
            return DateTimeToUnixLong(UnixLongToDateTime(timestamp).AddMinutes(-1));
        }

        public static long GetPreviousDay(long timestamp)
        {
            return DateTimeToUnixLong(UnixLongToDateTime(timestamp).AddDays(-1));
        }
    }
}
