/*
 * Plain carrier of one whiteboard message: sender id, receiver id and text, all strings with no
 * checks.
 */
namespace Privovex.Models.Message
{
    /// <summary>
    /// 白板消息
    /// </summary>
    public class MessagePackInfo
    {
        public string FromId { get; set; }
        public string ToId { get; set; }
        public string Message { get; set; }
    }
}
