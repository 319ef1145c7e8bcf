// Stand-in for the platform's comment service (181010 comments received, 181011 praises received,
// 181015 reply): keeps comments, praises and replies in memory as CommentInfo JSON. The topic
// commands record theirs through AddComment and AddPraise. Not the real server.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    /// <summary>
    /// 一条评论、回复或赞（Info 为 CommentInfo 的键），及收到它的用户
    /// </summary>
    public class CommentRecord
    {
        public int ReceiverId;
        public bool IsPraise;
        public JsonObject Info;
    }

    public partial class ApiServer
    {
        // CommentReplyType of the client
        private const int TopicComment = 0, Reply = 1, Praise = 2;

        private int nextCommentId;

        /// <summary>
        /// 按先后记录的评论、回复和赞
        /// </summary>
        public List<CommentRecord> Comments { get; } = new List<CommentRecord>();

        /// <summary>
        /// 记录对主题（category 为 CommentSource：1 操盘建议，2 财富计划）的一条评论，它出现在主题作者的 181010 列表中；
        /// 返回评论的 id，主题的评论列表用它作为评论的 id，181015 的回复才能找到它
        /// </summary>
        public int AddComment(int category, int topicId, int topicOwnerId, string topicContent, Account commenter, string content)
        {
            lock (sync)
            {
                return Record(category, topicId, TopicRelated(topicId, topicOwnerId, topicContent), null, commenter, content, TopicComment, topicOwnerId);
            }
        }

        /// <summary>
        /// 记录对主题的一个赞，它出现在主题作者的 181011 列表中
        /// </summary>
        public void AddPraise(int category, int topicId, int topicOwnerId, string topicContent, Account praiser)
        {
            lock (sync)
            {
                Record(category, topicId, TopicRelated(topicId, topicOwnerId, topicContent), null, praiser, "", Praise, topicOwnerId);
            }
        }

        private JsonObject TopicRelated(int topicId, int ownerId, string content)
        {
            var owner = FindUser(ownerId);
            return new JsonObject
            {
                ["istopic"] = 1, ["id"] = topicId, ["pid"] = topicId, ["ico"] = owner == null ? "" : Str(owner.Profile, "headImg"),
                ["content"] = content, ["userid"] = ownerId, ["nickname"] = owner == null ? "" : Str(owner.Profile, "nickname")
            };
        }

        /// <summary>
        /// quote 为被回复的评论（没有时为 null）
        /// </summary>
        private int Record(int category, int topicId, JsonObject topic, JsonObject quote, Account from, string content, int type, int receiverId)
        {
            var receiver = FindUser(receiverId);
            var relateds = new JsonArray(topic);
            if (quote != null)
            {
                relateds.Add(new JsonObject
                {
                    ["istopic"] = 0, ["id"] = quote["id"].DeepClone(), ["pid"] = topicId, ["ico"] = quote["headimg"].DeepClone(),
                    ["content"] = quote["content"].DeepClone(), ["userid"] = receiverId, ["nickname"] = quote["nickname"].DeepClone()
                });
            }
            var id = ++nextCommentId;
            Comments.Add(new CommentRecord
            {
                ReceiverId = receiverId,
                IsPraise = type == Praise,
                Info = new JsonObject
                {
                    ["category"] = category, ["id"] = id, ["pid"] = topicId, ["content"] = content, ["userid"] = from.Id,
                    ["nickname"] = Str(from.Profile, "nickname"), ["headimg"] = Str(from.Profile, "headImg"), ["type"] = type,
                    ["replyuserid"] = quote == null ? 0 : receiverId,
                    ["replynickname"] = quote == null || receiver == null ? "" : Str(receiver.Profile, "nickname"),
                    ["relateds"] = relateds, ["datetime"] = Now()
                }
            });
            return id;
        }

        /// <summary>
        /// 收到的评论或赞，新的在前；自己的不算
        /// </summary>
        private JsonObject Received(JsonNode q, bool isPraise)
        {
            int userId = Int(q, "userid");
            return Page(q, Comments.Where(c => c.IsPraise == isPraise && c.ReceiverId == userId && Int(c.Info, "userid") != userId)
                .Reverse().Select(c => (JsonNode)c.Info).ToList());
        }

        private void RegisterCommentCommands()
        {
            On(181010, (q, s) => Received(q, false));
            On(181011, (q, s) => Received(q, true));

            // 回复评论：rid 为被回复的评论，回复出现在其作者的 181010 列表中
            On(181015, (q, s) =>
            {
                var replied = Comments.FirstOrDefault(c => !c.IsPraise && Int(c.Info, "id") == Int(q, "rid"));
                if (replied == null) return Fail("要回复的评论不存在。");
                if (Str(q, "content") == "") return Fail("回复内容不能为空。");
                var topic = (JsonObject)replied.Info["relateds"].AsArray().First(r => Int(r, "istopic") == 1).DeepClone();
                Record(Int(replied.Info, "category"), Int(replied.Info, "pid"), topic, replied.Info, s.User, Str(q, "content"), Reply,
                    Int(replied.Info, "userid"));
                return Ok();
            });
        }
    }
}
