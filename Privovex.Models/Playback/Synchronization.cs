/*
 * Recorded sync data kinds, numbered implicitly 0, 1 and 2 in declaration order.
 */
namespace Privovex.Models.Playback
{
    /// <summary>
    /// 录制的同步数据类型
    /// </summary>
    public enum Synchronization
    {
        BroadcastType,
        SynchronizationDetail,
        CaptureScreenImage
    }
}
