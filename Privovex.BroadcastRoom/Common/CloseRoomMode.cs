/*
 * Lists how a room is closed; one member aliases another's value.
 */
namespace Privovex.BroadcastRoom.Common
{
    public enum CloseRoomMode
    {
        None,
        Quit,//退出
        /// <summary>
        /// Same value as Quit, so the two compare equal.
        /// </summary>
        正常退出房间 = Quit,
        Close//关闭
    }
}
