/*
 * Gives the message module its own navigation message type, with no members of its own, passing
 * target view, state and back flag to NavigateMessage.
 */
using Privovex.Models.Other;

namespace Privovex.Message.Others
{
    /// <summary>
    /// 通知消息模块（评论、赞、聊天）切换视图的消息
    /// </summary>
    public class MessageNavigateMessage : NavigateMessage
    {
        public MessageNavigateMessage()
        {
        }

        public MessageNavigateMessage(string targetView, object state, bool isBack = false)
            : base(targetView, state, isBack)
        {
        }
    }
}
