/*
 * Carries an integer broadcast type code together with the room it applies to.
 */
namespace Privovex.Models
{
    public class BroadcastTypeData
    {
        public int BroadcastType;

        /// <summary>
        /// 房间Id
        /// </summary>
        public long RoomId;
    }
}
