/*
 * A room key, made of a long id and a string user id, plus a one-byte result.
 */
namespace Privovex.Models
{
    public struct LiveRoom
    {
        public long RoomId;
        public string UserId;
    }

    public struct LiveRoomResult
    {
        public byte Result;
    }
}
