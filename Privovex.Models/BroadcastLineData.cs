/*
 * Two plain structs: a broadcast line holds one room, given by a long RoomId and a string UserId.
 */
namespace Privovex.Models
{
    public struct BroadcastLineData
    {
        public BroadcastRoom Room;
    }

    public struct BroadcastRoom
    {
        public long RoomId;
        public string UserId;
    }
}
