/*
 * Flat record of one chat message with text, image, sound and sender fields, plus send, sync and
 * read-by state.
 */
namespace Privovex.Models
{
    public class EntityMmsChatInfo
    {
        public long AddTime;
        public int Category;
        /// <summary>
        /// String fields start as empty strings, so unset text reads as empty rather than null.
        /// </summary>
        public string Content = "";
        public int Id;
        public string ImgThumUrl = "";
        public string ImgUrl = "";
        public int IsSend;
        public int IsSync;
        public int Pattern;
        public string ReceiveList = "";
        public int RoomId;
        public string SendUserList = "";
        public int SoundLong;
        public string SoundUrl = "";
        public string Style = "";
        public string TheReadUsers = "";
        public int UsersId;
        public string UsersHeadImg = "";
        public string UsersName = "";
    }
}
