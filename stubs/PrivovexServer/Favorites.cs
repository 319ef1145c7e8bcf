// Stand-in for the platform's subscription and favourite records (136010/136013, 141032/141033):
// keeps what each user subscribes to and collects. Not the real server.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        /// <summary>
        /// 订阅的房间（roomid, userid, flag, subtime）
        /// </summary>
        public List<JsonObject> Subscriptions { get; } = new List<JsonObject>();

        /// <summary>
        /// 收藏（itemid, userid, category, flag, opertime）
        /// </summary>
        public List<JsonObject> Favorites { get; } = new List<JsonObject>();

        private static long Now()
        {
            return System.DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// 记录或更新一条 flag 记录，返回时间戳
        /// </summary>
        private static JsonObject Mark(List<JsonObject> records, string idKey, int id, int userId, int flag, string timeKey, JsonObject extra = null)
        {
            var record = records.FirstOrDefault(r => Int(r, idKey) == id && Int(r, "userid") == userId);
            if (record == null)
            {
                record = extra ?? new JsonObject();
                record[idKey] = id;
                record["userid"] = userId;
                records.Add(record);
            }
            record["flag"] = flag;
            record[timeKey] = Now();
            return Ok(new JsonObject { ["timestamp"] = record[timeKey].DeepClone() });
        }

        /// <summary>
        /// 时间戳之后变化的记录
        /// </summary>
        private static JsonObject Since(List<JsonObject> records, JsonNode q, string timeKey)
        {
            long since = (long?)q["timestamp"] ?? 0;
            int userId = Int(q, "userid");
            return Ok(records.Where(r => Int(r, "userid") == userId && r[timeKey].GetValue<long>() > since)
                .Select(r => r.DeepClone()).ToArray());
        }

        private void RegisterFavoriteCommands()
        {
            On(136010, (q, s) => Mark(Subscriptions, "roomid", Int(q, "roomid"), s.User.Id, Int(q, "flag"), "subtime"));
            On(136013, (q, s) => Since(Subscriptions, q, "subtime"));
            On(141032, (q, s) => Mark(Favorites, "itemid", Int(q, "itemid"), s.User.Id, Int(q, "flag"), "opertime",
                new JsonObject { ["category"] = Int(q, "category") }));
            On(141033, (q, s) => Since(Favorites, q, "opertime"));
        }
    }
}
