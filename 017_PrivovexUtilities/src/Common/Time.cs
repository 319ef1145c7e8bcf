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
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        public static DateTime UnixLongToDateTime(long timestamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).LocalDateTime;
        }
    }
}
