// Stand-in for the platform's user-centre and finance service (profile 116040, images 116047 and
// 116015, account 116130, trade records 116132, bank cards 116150/116153/116154, order summary
// 171070, withdrawals 171073/171076, cities and banks 191045/191046): keeps each user's balance,
// cards, withdrawals and trade records in memory and the uploaded images as files in its temp
// folder; cities and banks come from the data file it ships. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        /// <summary>
        /// 新账户的余额
        /// </summary>
        public const double InitialBalance = 1000;

        private readonly JsonNode financeData = JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "finance.json")));
        private readonly Dictionary<int, JsonObject> wallets = new Dictionary<int, JsonObject>();
        private int nextCardId;
        private int nextDrawNumber;

        /// <summary>
        /// 银行卡（BankCarkInfo 的键）
        /// </summary>
        public List<JsonObject> BankCards { get; } = new List<JsonObject>();

        /// <summary>
        /// 提现记录（WithdrawRecord 的键），新的在前
        /// </summary>
        public List<JsonObject> Withdrawals { get; } = new List<JsonObject>();

        /// <summary>
        /// 交易记录（TradeRocord 的键及 userid），新的在前
        /// </summary>
        public List<JsonObject> Trades { get; } = new List<JsonObject>();

        /// <summary>
        /// 订单（userid, mtype, totalcost）：订单概况由此统计；此替身还没有下单的命令
        /// </summary>
        public List<JsonObject> Orders { get; } = new List<JsonObject>();

        /// <summary>
        /// 用户的账户信息（UserAccountInfo 的键）
        /// </summary>
        private JsonObject Wallet(int userId)
        {
            JsonObject wallet;
            if (!wallets.TryGetValue(userId, out wallet))
            {
                wallet = new JsonObject { ["balances"] = InitialBalance, ["amounts"] = InitialBalance, ["freeze"] = 0.0, ["drawamount"] = 0.0, ["points"] = 0 };
                wallets[userId] = wallet;
            }
            return wallet;
        }

        private static List<JsonNode> OfUser(List<JsonObject> records, int userId)
        {
            return records.Where(r => Int(r, "userid") == userId).Cast<JsonNode>().ToList();
        }

        private JsonNode FindFinanceItem(string list, int id)
        {
            return financeData[list].AsArray().FirstOrDefault(item => Int(item, "id") == id);
        }

        /// <summary>
        /// 把上传的图片（Base64 后 URL 编码）存为文件，返回文件路径
        /// </summary>
        private static string SaveImage(JsonNode q, int userId, string kind)
        {
            var bytes = Convert.FromBase64String(WebUtility.UrlDecode(Str(q, "images")));
            if (bytes.Length == 0) throw new Exception("图片不能为空。");
            var folder = Path.Combine(Path.GetTempPath(), "PrivovexServer");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, kind + "_" + userId + "_" + Now() + ".png");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private void RegisterUserCenterCommands()
        {
            // 账户信息
            On(116130, (q, s) => Ok(Wallet(s.User.Id).DeepClone()));

            // 订单概况：按类型统计，没有订单时为空
            On(171070, (q, s) => Ok(Orders.Where(o => Int(o, "userid") == s.User.Id).GroupBy(o => Int(o, "mtype"))
                .Select(g => (JsonNode)new JsonObject
                {
                    ["userid"] = s.User.Id, ["mtype"] = g.Key, ["quantity"] = g.Count(), ["totalcost"] = g.Sum(o => (double)o["totalcost"])
                }).ToArray()));

            // 交易记录
            On(116132, (q, s) => Page(q, OfUser(Trades, s.User.Id)));

            // 绑定银行卡
            On(116150, (q, s) =>
            {
                var bank = FindFinanceItem("banks", Int(q, "bankid"));
                var cardNumber = Str(q, "cardno");
                if (bank == null || FindFinanceItem("cities", Int(q, "cityid")) == null || cardNumber == "" || Str(q, "cardholder") == "")
                {
                    return Details(-1, "银行卡信息不完整。");
                }
                if (BankCards.Any(c => Str(c, "cardno") == cardNumber)) return Details(-1, "该银行卡已绑定。");
                BankCards.Add(new JsonObject
                {
                    ["userid"] = s.User.Id, ["id"] = ++nextCardId, ["cardno"] = cardNumber, ["bank"] = Str(bank, "name"), ["cardholder"] = Str(q, "cardholder")
                });
                return Details(1, "绑定成功。");
            });

            // 解绑银行卡
            On(116153, (q, s) => BankCards.RemoveAll(c => Int(c, "id") == Int(q, "cardid") && Int(c, "userid") == s.User.Id) > 0
                ? Details(1, "解绑成功。")
                : Details(-1, "该银行卡不存在。"));

            // 已绑定的银行卡
            On(116154, (q, s) => Page(q, OfUser(BankCards, s.User.Id)));

            // 申请提现：不超过余额；扣减余额，记入提现记录和交易记录
            On(171073, (q, s) =>
            {
                var card = BankCards.FirstOrDefault(c => Int(c, "id") == Int(q, "cardid") && Int(c, "userid") == s.User.Id);
                var amount = (double?)q["amount"] ?? 0;
                var wallet = Wallet(s.User.Id);
                var balance = (double)wallet["balances"];
                if (card == null) return Details(-1, "该银行卡不存在。");
                if (amount <= 0) return Details(-1, "提现金额必须大于零。");
                if (amount > balance) return Details(-1, "余额不足。");
                wallet["balances"] = balance - amount;
                wallet["drawamount"] = (double)wallet["drawamount"] + amount;
                var time = Now();
                Withdrawals.Insert(0, new JsonObject
                {
                    ["userid"] = s.User.Id, ["drawno"] = (++nextDrawNumber).ToString(), ["category"] = Int(q, "category"), ["drawtime"] = time,
                    ["holdername"] = Str(card, "cardholder"), ["cardno"] = Str(card, "cardno"), ["amount"] = amount, ["status"] = 0
                });
                Trades.Insert(0, new JsonObject
                {
                    ["userid"] = s.User.Id, ["category"] = 1, ["categoryitmes"] = "提现", ["forward"] = 1, ["tradeamount"] = amount, ["tradetime"] = time
                });
                return Details(1, "提现申请已提交。");
            });

            // 提现记录
            On(171076, (q, s) => Page(q, OfUser(Withdrawals, s.User.Id)));

            // 修改资料
            On(116040, (q, s) =>
            {
                if (Str(q, "nickname").Trim() == "") return Fail("昵称不能为空。");
                foreach (var key in new[] { "nickname", "userSex", "email", "introduction" })
                {
                    s.User.Profile[key] = q[key]?.DeepClone();
                }
                return Ok();
            });

            // 上传头像、背景图片
            On(116047, (q, s) =>
            {
                var path = SaveImage(q, s.User.Id, "head");
                s.User.Profile["headImg"] = path;
                s.User.Profile["prxHeadImg"] = path;
                return Ok(new JsonObject { ["headImg"] = path, ["prxHeadImg"] = path });
            });
            On(116015, (q, s) =>
            {
                var path = SaveImage(q, s.User.Id, "background");
                s.User.Profile["bgHeadImg"] = path;
                return Ok(new JsonObject { ["bgHeadImg"] = path });
            });

            // 城市（id 为 0 时全部）、银行
            On(191045, (q, s) => Ok(financeData["cities"].AsArray().Where(c => Int(q, "id") == 0 || Int(c, "id") == Int(q, "id"))
                .Select(c => c.DeepClone()).ToArray()));
            On(191046, (q, s) => Ok(financeData["banks"].AsArray().Select(b => b.DeepClone()).ToArray()));
        }
    }
}
