// Stand-in for the platform's account service (116xxx) and its server list (90385): keeps the
// registered accounts in memory. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    /// <summary>
    /// 已登录的会话
    /// </summary>
    public class Session
    {
        public string Token;
        public Account User;
    }

    public class Account
    {
        public int Id;
        public string Name;
        public string Password;
        /// <summary>
        /// 116061返回的用户资料（UserData的键）
        /// </summary>
        public JsonObject Profile;
    }

    public partial class ApiServer
    {
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private readonly Random random = new Random();
        private int nextUserId = 10000;

        public List<Account> Accounts { get; } = new List<Account>();

        /// <summary>
        /// 发给各账户的验证码（替代短信）
        /// </summary>
        public Dictionary<string, string> IssuedCodes { get; } = new Dictionary<string, string>();

        private Account FindAccount(string name)
        {
            return Accounts.FirstOrDefault(a => a.Name == name);
        }

        public Account FindUser(int id)
        {
            return Accounts.FirstOrDefault(a => a.Id == id);
        }

        private void CheckCode(string account, string code)
        {
            string issued;
            if (!IssuedCodes.TryGetValue(account, out issued) || issued != code)
            {
                throw new Exception("验证码错误。");
            }
            IssuedCodes.Remove(account);
        }

        private void RegisterAccountCommands()
        {
            On(90385, (q, s) =>
            {
                var list = new List<JsonNode>();
                foreach (var server in new[]
                {
                    new[] {"API", "接口服务器", Url},
                    new[] {"Update", "更新服务器", Url + "update"},
                    new[] {"Media", "媒体服务器", "127.0.0.1:" + LivePort},
                    new[] {"LIVE", "直播服务器", "127.0.0.1:" + LivePort},
                    new[] {"Market", "行情服务器", "127.0.0.1:" + MarketPort}
                })
                {
                    list.Add(new JsonObject { ["Description"] = server[1], ["Key"] = server[0], ["Value"] = server[2] });
                }
                return Ok(list.ToArray());
            }, true);

            // 检查账户可用性
            On(116003, (q, s) => FindAccount(Str(q, "account")) == null ? Ok() : Fail("该账户已被注册。"), true);

            // 申请验证码
            On(116004, (q, s) =>
            {
                var code = random.Next(100000, 1000000).ToString();
                IssuedCodes[Str(q, "account")] = code;
                Log("验证码 " + Str(q, "account") + "：" + code);
                return Ok();
            }, true);

            // 注册
            On(116007, (q, s) =>
            {
                var name = Str(q, "account");
                if (name == "" || Str(q, "password") == "") return Fail("账户和密码不能为空。");
                if (FindAccount(name) != null) return Fail("该账户已被注册。");
                CheckCode(name, Str(q, "code"));
                var id = ++nextUserId;
                Accounts.Add(new Account
                {
                    Id = id,
                    Name = name,
                    Password = Str(q, "password"),
                    Profile = new JsonObject
                    {
                        ["userid"] = id, ["account"] = name, ["nickname"] = Str(q, "nickName"), ["userSex"] = 0,
                        ["headImg"] = "", ["prxHeadImg"] = "", ["bgHeadImg"] = "", ["email"] = "", ["introduction"] = "",
                        ["phone"] = name, ["isAnalyst"] = 0, ["identity"] = 0, ["bindings"] = new JsonArray()
                    }
                });
                return Ok();
            }, true);

            // 登录
            On(116008, (q, s) =>
            {
                var user = FindAccount(Str(q, "account"));
                if (user == null || user.Password != Str(q, "password")) return Fail("用户名或密码错误。");
                var session = new Session { Token = Guid.NewGuid().ToString("N"), User = user };
                sessions[session.Token] = session;
                return Ok(new JsonObject
                {
                    ["userId"] = user.Id, ["nickname"] = user.Profile["nickname"]?.DeepClone(),
                    ["headImg"] = user.Profile["headImg"]?.DeepClone(), ["token"] = session.Token,
                    ["identity"] = user.Profile["identity"]?.DeepClone()
                });
            }, true);

            // 注销
            On(116009, (q, s) =>
            {
                sessions.Remove(Str(q, "logintoken"));
                return Ok();
            });

            // 找回密码
            On(116020, (q, s) =>
            {
                var user = FindAccount(Str(q, "account"));
                if (user == null) return Fail("该账户不存在。");
                CheckCode(user.Name, Str(q, "code"));
                user.Password = Str(q, "password");
                return Ok();
            }, true);

            // 修改密码
            On(116026, (q, s) =>
            {
                if (s.User.Id != Int(q, "userid") || s.User.Password != Str(q, "oldPassword")) return Fail("原密码错误。");
                s.User.Password = Str(q, "newPassword");
                return Ok();
            });

            // 用户详细信息
            On(116061, (q, s) =>
            {
                var user = FindUser(Int(q, "userid"));
                return user == null ? Ok() : Ok(user.Profile.DeepClone());
            });
        }
    }
}
