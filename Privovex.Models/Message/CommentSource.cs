/*
 * Comment-related enums. ReplyType starts at 0, while CommentSource starts at 1, so its default 0
 * names no source. CommentReplyType values 2 to 4 are the special kinds rather than text replies.
 */
namespace Privovex.Models.Message
{
    /// <summary>
    /// 评论来源
    /// </summary>
    public enum CommentSource
    {
        Suggestion = 1,
        操盘建议 = Suggestion,
        Strategies = 2,
        财富计划 = Strategies
    }

    /// <summary>
    /// 回复类型
    /// </summary>
    public enum ReplyType
    {
        Comment = 0,
        回复评论 = Comment,
        PComment = 1
    }

    /// <summary>
    /// 评论类型：主题评论、回复，或特殊评论（攒、取消攒、打赏）
    /// </summary>
    public enum CommentReplyType
    {
        主题评论 = 0,
        回复 = 1,
        攒 = 2,
        取消攒 = 3,
        打赏 = 4
    }
}
