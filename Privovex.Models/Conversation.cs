/*
 * Plain in-memory model of one conversation entry: room and category, display title and image, a
 * long Rank, an unread count and the last MessageInfo. No serialization attributes are applied.
 */
using Privovex.Models.Message;

namespace Privovex.Models
{
    public class Conversation
    {
        /// <summary>
        /// RoomId is a string here, while the Broadcast room models use int room ids.
        /// </summary>
        public string RoomId { get; set; }
        public MessageCategory MessageCategory { get; set; }
        public string Title { get; set; }
        public string RoomImage { get; set; }
        public long Rank { get; set; }
        public int UnreadMessageAmount { get; set; }
        public MessageInfo LastMessage { get; set; }
        /// <summary>
        /// 需要操作该房间
        /// </summary>
        public bool NeedOperateGroup { get; set; }
        /// <summary>
        /// 用户Id
        /// </summary>
        public int ChatToUserId { get; set; }
    }



}
