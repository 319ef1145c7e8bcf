/*
 * Message view kinds 0 to 2. MessageMainViewModel uses 聊天.ToString() as the chat view name.
 */
namespace Privovex.Models.GlobalDefines
{
    /// <summary>
    /// 消息视图类型
    /// </summary>
    public enum MessageViewType
    {
        Comment,
        Praise,
        聊天
    }
}
