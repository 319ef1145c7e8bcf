// Stand-in for the platform's wealth-plan service (171010 publish or edit, 171013 a plan, 171015 pause, open or
// delete, 171017 details, 171018 my plans: published or subscribed, 171020/171022 recommended dealings, 171026 all
// plans, 171030/171031 comments and replies kept in the comment service as category 2, 171036 my plans' stocks):
// keeps the plans in memory, newest first; stock prices come from its market data. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        private int nextPlanId = 300;
        private int nextDealingId;

        /// <summary>
        /// 财富计划（WealthPlanInfo 的键），新的在前；status 1 开通，0 暂停
        /// </summary>
        public List<JsonObject> Plans { get; } = new List<JsonObject>();

        /// <summary>
        /// 喊单（RecommendedDealing 的键），新的在前
        /// </summary>
        public List<JsonObject> Dealings { get; } = new List<JsonObject>();

        private JsonObject Plan(int id)
        {
            var plan = Plans.FirstOrDefault(p => Int(p, "id") == id);
            if (plan == null) throw new Exception("该财富计划不存在。");
            return plan;
        }

        /// <summary>
        /// 按方案编号；查询条件中的 query 为 {"schemeno": ...}
        /// </summary>
        private JsonObject PlanOf(string schemeNumber)
        {
            var plan = Plans.FirstOrDefault(p => Str(p, "schemeno") == schemeNumber);
            if (plan == null) throw new Exception("该财富计划不存在。");
            return plan;
        }

        private static string QueriedScheme(JsonNode q)
        {
            return Str(JsonNode.Parse(Str(q, "query") == "" ? "{}" : Str(q, "query")), "schemeno");
        }

        /// <summary>
        /// 发布者、喊单者或买家的信息（UserInfoOfPlan 的键），姓名、资格证号和机构取自其投顾认证
        /// </summary>
        private JsonArray PlanUser(int userId)
        {
            var user = FindUser(userId);
            var certification = Certifications.FirstOrDefault(c => Int(c, "userid") == userId);
            return new JsonArray(new JsonObject
            {
                ["userid"] = userId, ["nickname"] = user == null ? "" : Str(user.Profile, "nickname"),
                ["headimg"] = user == null ? "" : Str(user.Profile, "headImg"), ["prxheadimg"] = user == null ? "" : Str(user.Profile, "prxHeadImg"),
                ["realname"] = Str(certification, "realname"), ["certificateno"] = Str(certification, "certificateno"), ["agency"] = Str(certification, "agency")
            });
        }

        /// <summary>
        /// 用户发布的和订阅的计划
        /// </summary>
        private List<JsonNode> MyPlans(int userId)
        {
            return Plans.Where(p => Int(p, "markerid") == userId || IsSubscribed(userId, Int(p, "id"))).Cast<JsonNode>().ToList();
        }

        /// <summary>
        /// 计划详情（WealthPlanDetails 的键）：股票的最新价和昨收取自行情数据
        /// </summary>
        private JsonNode PlanDetails(JsonNode plan, int userId)
        {
            var details = plan.DeepClone();
            var stocks = new JsonArray();
            foreach (var code in Str(plan, "stocks").Split(',').Select(c => c.Trim()).Where(c => c != ""))
            {
                MarketStock stock;
                var day = MarketStocks.TryGetValue(code, out stock) ? stock.Days.Last() : new Bar();
                stocks.Add(new JsonObject { ["code"] = code, ["last"] = day.Close, ["lastClose"] = day.LastClose, ["quoteTime"] = day.Time });
            }
            details["stocksinfo"] = stocks;
            details["roomsinfo"] = new JsonArray();
            details["followflog"] = IsSubscribed(userId, Int(plan, "id"));
            details["reviewnum"] = PlanComments(Int(plan, "id")).Count;
            return details;
        }

        /// <summary>
        /// 计划的评论及对评论的回复（评论服务中 category 为 2 的记录），新的在前，以 WealthPlanComment 的键给出
        /// </summary>
        private List<JsonNode> PlanComments(int planId)
        {
            return Comments.Where(c => !c.IsPraise && Int(c.Info, "category") == 2 && Int(c.Info, "pid") == planId).Reverse()
                .Select(c => (JsonNode)new JsonObject
                {
                    ["id"] = Int(c.Info, "id"), ["pid"] = planId, ["content"] = Str(c.Info, "content"),
                    ["reviewtime"] = c.Info["datetime"].GetValue<long>(), ["userid"] = Int(c.Info, "userid"),
                    ["usserinfo"] = new JsonArray(new JsonObject
                    {
                        ["userid"] = Int(c.Info, "userid"), ["nickname"] = Str(c.Info, "nickname"), ["headimg"] = Str(c.Info, "headimg")
                    }),
                    ["type"] = Int(c.Info, "type"), ["replyuserid"] = Int(c.Info, "replyuserid"), ["replynickname"] = Str(c.Info, "replynickname")
                }).ToList();
        }

        private void RegisterWealthPlanCommands()
        {
            // 发布（id 为 0）或修改自己的计划
            On(171010, (q, s) =>
            {
                if (Str(q, "title").Trim() == "" || Str(q, "stocks").Trim() == "") return Fail("计划名称和股票组合不能为空。");
                var plan = Int(q, "id") == 0 ? null : Plan(Int(q, "id"));
                if (plan == null)
                {
                    plan = new JsonObject { ["id"] = ++nextPlanId, ["schemeno"] = "P" + nextPlanId, ["status"] = 1, ["singlenum"] = 0 };
                    Plans.Insert(0, plan);
                }
                else if (Int(plan, "markerid") != s.User.Id)
                {
                    return Fail("只能修改自己的财富计划。");
                }
                foreach (var key in new[] { "title", "preprofit", "prestartday", "periods", "property", "price", "stocks", "reasons" })
                {
                    plan[key] = q[key]?.DeepClone();
                }
                plan["markerid"] = s.User.Id;
                plan["markerinfo"] = PlanUser(s.User.Id);
                return Ok();
            });

            On(171013, (q, s) => Ok(Plan(Int(q, "id")).DeepClone()));

            // 暂停、开通或删除自己的计划
            On(171015, (q, s) =>
            {
                var plan = Plan(Int(q, "id"));
                if (Int(plan, "markerid") != s.User.Id) return Fail("只能管理自己的财富计划。");
                if (Int(q, "status") < 0)
                {
                    Plans.Remove(plan);
                }
                else
                {
                    plan["status"] = Int(q, "status");
                }
                return Ok();
            });

            On(171017, (q, s) => Ok(PlanDetails(PlanOf(Str(q, "schemeno")), s.User.Id)));
            On(171018, (q, s) => Page(q, MyPlans(Int(q, "userid"))));
            On(171026, (q, s) => Page(q, Plans.Cast<JsonNode>().ToList()));
            On(171036, (q, s) => Page(q, MyPlans(Int(q, "userid")).Select(p => PlanDetails(p, s.User.Id)).ToList()));

            // 喊单：计划的发布者推荐股票；直播间里的喊单不带方案编号，记在喊单者每个开通的计划下
            On(171020, (q, s) =>
            {
                var plans = Str(q, "schemeno") == "" ? Plans.Where(p => Int(p, "markerid") == s.User.Id && Int(p, "status") == 1).ToList()
                    : new List<JsonObject> { PlanOf(Str(q, "schemeno")) };
                if (plans.Count == 0) return Fail("您没有开通的财富计划，不能喊单。");
                if (plans.Any(plan => Int(plan, "markerid") != s.User.Id)) return Fail("只能为自己的财富计划喊单。");
                foreach (var plan in plans)
                {
                    Dealings.Insert(0, new JsonObject
                    {
                        ["callno"] = (++nextDealingId).ToString(), ["stockcode"] = Str(q, "stockcode"), ["seasons"] = Str(q, "seasons"),
                        ["calltime"] = Now(), ["status"] = 1, ["schemeno"] = Str(plan, "schemeno"), ["scopes"] = Int(q, "scopes"),
                        ["callerid"] = s.User.Id, ["callerifno"] = PlanUser(s.User.Id)
                    });
                }
                return Ok();
            });
            On(171022, (q, s) => Page(q, Dealings.Where(d => Str(d, "schemeno") == QueriedScheme(q)).Cast<JsonNode>().ToList()));

            On(171030, (q, s) =>
            {
                var plan = Plan(Int(q, "pid"));
                if (Str(q, "content").Trim() == "") return Fail("评论内容不能为空。");
                AddComment(2, Int(plan, "id"), Int(plan, "markerid"), Str(plan, "title"), s.User, Str(q, "content"));
                return Ok();
            });
            On(171031, (q, s) => Page(q, PlanComments(Int(q, "pid"))));
        }
    }
}
