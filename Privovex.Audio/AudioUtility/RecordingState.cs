/*
 * Names a recorder's two states; Stopped, being 0, is the default.
 */
namespace Privovex.Audio.AudioUtility
{
    /// <summary>
    /// 录音状态
    /// </summary>
    public enum RecordingState
    {
        Stopped,
        Recording
    }
}
