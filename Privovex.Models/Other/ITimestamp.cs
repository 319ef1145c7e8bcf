/*
 * Contract for items that carry a long timestamp; this interface does not fix the unit.
 */
namespace Privovex.Models.Other
{
    /// <summary>
    /// 带时间戳的数据项
    /// </summary>
    public interface ITimestamp
    {
        long Timestamp { get; set; }
    }
}
