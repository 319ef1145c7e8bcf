/*
 * Pairs a broadcast room Id with a time held as an unparsed string.
 */
namespace Privovex.Models
{
    public class BroadcastRoomTimeInfo
    {
        public long RoomId;
        public string Time;
    }
}
