// Stand-in for the platform's plan-order service (171035 a plan's buy records, 171065 the orders of my plans): keeps
// the orders placed through PlaceOrder (the client sends no command that buys a plan) and the subscriptions they
// make; each order counts once in its seller's order summary (171070 of the user-centre stand-in). Not the real server.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        private int nextOrderNumber;

        /// <summary>
        /// 计划的订单（OrderInfo 与 WealthPlanBuyRecord 的键及 schemeno），新的在前
        /// </summary>
        public List<JsonObject> PlanOrders { get; } = new List<JsonObject>();

        /// <summary>
        /// 计划的订阅（planid, userid, flag, subtime）
        /// </summary>
        public List<JsonObject> PlanSubscriptions { get; } = new List<JsonObject>();

        private bool IsSubscribed(int userId, int planId)
        {
            return PlanSubscriptions.Any(r => Int(r, "planid") == planId && Int(r, "userid") == userId && Int(r, "flag") == 1);
        }

        /// <summary>
        /// 买家购买（订阅）计划：记下订单和订阅，计划的订阅人数加一，卖家的新订单数加一
        /// </summary>
        public void PlaceOrder(int buyerId, int planId)
        {
            lock (sync)
            {
                var plan = Plan(planId);
                var price = Int(plan, "property") == 1 ? plan["price"].GetValue<double>() : 0;
                var sellerId = Int(plan, "markerid");
                PlanOrders.Insert(0, new JsonObject
                {
                    ["userid"] = buyerId, ["userinfo"] = PlanUser(buyerId), ["orderno"] = (++nextOrderNumber).ToString("D8"),
                    ["prices"] = price, ["discounts"] = 0, ["fees"] = 0, ["totalcost"] = price, ["ways"] = 1, ["sellerid"] = sellerId,
                    ["sellerinfo"] = Str(plan["markerinfo"][0], "nickname"), ["status"] = 3, ["prostatus"] = 1, ["ordertime"] = Now(),
                    ["schemeno"] = Str(plan, "schemeno"),
                    ["details"] = new JsonArray(new JsonObject
                    {
                        ["schemeno"] = Str(plan, "schemeno"), ["title"] = Str(plan, "title"), ["periods"] = Int(plan, "periods"),
                        ["prices"] = price, ["quantity"] = 1, ["fees"] = 0, ["discounts"] = 0, ["totalamount"] = price, ["status"] = 1
                    })
                });
                Mark(PlanSubscriptions, "planid", planId, buyerId, 1, "subtime");
                plan["singlenum"] = Int(plan, "singlenum") + 1;
                Orders.Add(new JsonObject { ["userid"] = sellerId, ["mtype"] = 1, ["totalcost"] = price });
            }
        }

        private void RegisterOrderCommands()
        {
            On(171035, (q, s) => Page(q, PlanOrders.Where(o => Str(o, "schemeno") == QueriedScheme(q)).Cast<JsonNode>().ToList()));
            On(171065, (q, s) => Page(q, PlanOrders.Where(o => Int(o, "sellerid") == Int(q, "userid")).Cast<JsonNode>().ToList()));
        }
    }
}
