/*
 * Holds one chat entry's sender, recipient, text, time, room and head image address, and builds
 * the head bitmap from that address each time it is read.
 */
using System;
using System.Windows.Media.Imaging;
using Privovex.Utilities.Common;

namespace Privovex.ChatRoom
{
    public class ChatItemModel
    {
        public long AccountFrom { get; set; }
        public string NickName { get; set; }
        public long AccountTo { get; set; }
        public string ChatMessage { get; set; }

        public DateTime ChatTime { get; set; }
        public string UserHeadImg { get; set; }
        public int RoomId { get; set; }

        public BitmapImage HeadBitmapImage
        {
            get
            {
                // Nothing is cached, so each binding read calls ImageHelper again with the current
                // UserHeadImg.
                return ImageHelper.GetHeadImageByUri(UserHeadImg, false);
            }
        }
    }
}
