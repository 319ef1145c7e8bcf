/*
 * Reads comment or praise messages and posts replies through GenericApi.
 */
using System.Collections.Generic;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Message;
using Privovex.Models.Other;


namespace Privovex.DataApi.Message
{
    public static class CommentMessageManager
    {
        /// <summary>
        /// 获取评论消息
        /// </summary>
        public static List<CommentInfo> GetCommentMessageList(RequestUserInfo query, MessageViewType viewType, out int total)
        {
            // MessageViewType.Comment selects the comment list; every other view type selects
            // GetPraiseMessageList, and both results are read as CommentInfo.
            var cmd = viewType == MessageViewType.Comment
               ? ApiDefines.GetCommentList
               : ApiDefines.GetPraiseMessageList;
            return GenericApi.GetResponseWithTotal<RequestUserInfo, CommentInfo>(cmd, query, out total);
        }

        public static void ReplyComment(CommentReply data)
        {
            GenericApi.RequestData(ApiDefines.ReplyComment, data);
        }
    }
}
