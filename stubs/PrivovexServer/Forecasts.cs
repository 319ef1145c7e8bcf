// Stand-in for the platform's forecast service (141xxx): keeps published forecasts and their
// praises and favourites in memory (their comments and replies in the comment service) and
// answers the forecast commands from them, a page at a time. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        private int nextForecastId = 100;

        /// <summary>
        /// 操盘建议（ForecastItem 的键）
        /// </summary>
        public List<JsonObject> Forecasts { get; } = new List<JsonObject>();

        /// <summary>
        /// 请求中的一页（pageindex 从 1 起）
        /// </summary>
        public static JsonNode[] Slice(JsonNode query, IEnumerable<JsonNode> all)
        {
            int size = Int(query, "pagesize", 10), index = Int(query, "pageindex", 1);
            return all.Skip(Math.Max(0, (index - 1) * size)).Take(size).Select(n => n.DeepClone()).ToArray();
        }

        private JsonObject Forecast(int id)
        {
            var forecast = Forecasts.FirstOrDefault(f => Int(f, "id") == id);
            if (forecast == null) throw new Exception("该操盘建议不存在。");
            return forecast;
        }

        /// <summary>
        /// 返回给请求者的副本：collect 为请求者是否已收藏（0、1），reviews 为评论及回复数
        /// </summary>
        private JsonNode[] ForUser(JsonNode query, IEnumerable<JsonObject> forecasts, Session s)
        {
            var favorites = FavoriteForecasts(s.User.Id).Select(f => Int(f, "id")).ToList();
            var page = query == null ? forecasts.Select(f => (JsonNode)f.DeepClone()).ToArray() : Slice(query, forecasts);
            foreach (var forecast in page)
            {
                forecast["collect"] = favorites.Contains(Int(forecast, "id")) ? 1 : 0;
                forecast["reviews"] = ForecastComments(Int(forecast, "id")).Count;
            }
            return page;
        }

        private IEnumerable<JsonObject> FavoriteForecasts(int userId)
        {
            var ids = Favorites.Where(f => Int(f, "userid") == userId && Int(f, "flag") == 1).Select(f => Int(f, "itemid")).ToList();
            return Forecasts.Where(f => ids.Contains(Int(f, "id")));
        }

        /// <summary>
        /// 操盘建议的评论及对评论的回复（评论服务中 category 为 1 的记录），新的在前，以 ForecastComment 的键给出
        /// </summary>
        private List<JsonObject> ForecastComments(int forecastId)
        {
            return Comments.Where(c => !c.IsPraise && Int(c.Info, "category") == 1 && Int(c.Info, "pid") == forecastId).Reverse()
                .Select(c => new JsonObject
                {
                    ["id"] = Int(c.Info, "id"), ["pid"] = forecastId, ["content"] = Str(c.Info, "content"),
                    ["commentTime"] = c.Info["datetime"].GetValue<long>(), ["userid"] = Int(c.Info, "userid"),
                    ["usernick"] = Str(c.Info, "nickname"), ["userheadimgv"] = Str(c.Info, "headimg"), ["type"] = Int(c.Info, "type"),
                    ["replyuserid"] = Int(c.Info, "replyuserid"), ["replynickname"] = Str(c.Info, "replynickname")
                }).ToList();
        }

        private IEnumerable<JsonObject> PublishedForecasts(int userId)
        {
            return Forecasts.Where(f => Int(f, "addid") == userId);
        }

        /// <summary>
        /// 发布：内容为 URL 编码的 HTML，其中的图片标签换成保存下来的图片地址，摘要取正文开头
        /// </summary>
        private JsonObject PublishForecast(JsonNode q, Session s)
        {
            var content = WebUtility.UrlDecode(Str(q, "content"));
            var images = new List<string>();
            foreach (var image in (q["imgdata"] as JsonArray ?? new JsonArray()))
            {
                var file = Path.Combine(Path.GetTempPath(), "PrivovexServer", Guid.NewGuid().ToString("N") + ".png");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, Convert.FromBase64String(Str(image, "data")));
                var url = new Uri(file).AbsoluteUri;
                content = content.Replace(Str(image, "tag"), url);
                images.Add(url);
            }
            var text = WebUtility.HtmlDecode(Regex.Replace(content, "<[^>]*>", " ")).Trim();
            Forecasts.Insert(0, new JsonObject
            {
                ["id"] = ++nextForecastId, ["title"] = Str(q, "title"), ["stocks"] = Str(q, "stocks"),
                ["abstracts"] = text.Length > 100 ? text.Substring(0, 100) : text, ["content"] = content,
                ["issuetime"] = Now(), ["addid"] = s.User.Id, ["addnick"] = Str(s.User.Profile, "nickname"),
                ["addheadimg"] = Str(s.User.Profile, "headImg"), ["images"] = string.Join(",", images),
                ["thumbimgs"] = string.Join(",", images), ["praises"] = 0, ["shares"] = 0, ["reviews"] = 0, ["collect"] = 0
            });
            return Ok();
        }

        private void RegisterForecastCommands()
        {
            On(141014, PublishForecast);
            On(141016, (q, s) => Ok(ForUser(null, new[] { Forecast(Int(q, "id")) }, s)));
            // 所有操盘建议都在栏目 0204 下
            On(141012, (q, s) => Ok(Forecasts.Count));
            On(141013, (q, s) => Ok(ForUser(q, Forecasts, s)));
            On(141040, (q, s) => Ok(PublishedForecasts(Int(q, "userid")).Count()));
            On(141041, (q, s) => Ok(ForUser(q, PublishedForecasts(Int(q, "userid")), s)));
            On(141029, (q, s) => Ok(FavoriteForecasts(Int(q, "userid")).Count()));
            On(141030, (q, s) => Ok(ForUser(q, FavoriteForecasts(Int(q, "userid")), s)));

            On(141042, (q, s) =>
            {
                var forecast = Forecast(Int(q, "id"));
                if (Int(forecast, "addid") != s.User.Id) return Fail("只能删除自己发布的操盘建议。");
                Forecasts.Remove(forecast);
                return Ok();
            });

            // 点赞（category 1）或转发（2）
            On(141025, (q, s) =>
            {
                var forecast = Forecast(Int(q, "pid"));
                var key = Int(q, "category") == 2 ? "shares" : "praises";
                forecast[key] = Int(forecast, key) + 1;
                if (key == "praises")
                {
                    AddPraise(1, Int(forecast, "id"), Int(forecast, "addid"), Str(forecast, "title"), s.User);
                }
                return Ok();
            });

            On(141020, (q, s) =>
            {
                var forecast = Forecast(Int(q, "pid"));
                if (Str(q, "content").Trim() == "") return Fail("评论内容不能为空。");
                AddComment(1, Int(forecast, "id"), Int(forecast, "addid"), Str(forecast, "title"), s.User, Str(q, "content"));
                return Ok();
            });
            On(141022, (q, s) => Ok(ForecastComments(Int(q, "pid")).Count));
            On(141023, (q, s) => Ok(Slice(q, ForecastComments(Int(q, "pid")))));
        }
    }
}
