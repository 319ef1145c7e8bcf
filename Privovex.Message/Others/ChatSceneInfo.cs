/*
 * MessageManager uses Id both as the conversation's ChatToUserId and, as text, as its RoomId.
 */
namespace Privovex.Message.Others
{
    /// <summary>
    /// 要打开的私信会话：对方的用户Id、标题（昵称）和头像
    /// </summary>
    public class ChatSceneInfo
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string RoomImage { get; set; }
    }
}
