// Stand-in for the platform's HTTP API server: the form post {CMDId, JSon, Token, MD5} and the
// envelopes {Code, Des, Type, Data} that the client's GenericApi reads. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

namespace PrivovexServer
{
    public partial class ApiServer : IDisposable
    {
        private readonly Dictionary<int, Func<JsonNode, Session, JsonObject>> commands =
            new Dictionary<int, Func<JsonNode, Session, JsonObject>>();
        private readonly HashSet<int> publicCommands = new HashSet<int>();
        private readonly object sync = new object();
        private HttpListener listener;

        public ApiServer()
        {
            RegisterAccountCommands();
            RegisterFixedDataCommands();
            RegisterFavoriteCommands();
            RegisterForecastCommands();
            RegisterUserCenterCommands();
            RegisterCommentCommands();
            RegisterWealthPlanCommands();
            RegisterOrderCommands();
            RegisterCertificationCommands();
            RegisterRoomCommands();
        }

        public int HttpPort { get; private set; }
        public int LivePort { get; private set; }
        public int MarketPort { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + HttpPort + "/"; } }
        public Action<string> Log { get; set; } = s => { };

        /// <summary>
        /// 启动接口、直播和行情服务器；端口为0时取一个空闲端口
        /// </summary>
        public void Start(int httpPort = 0, int livePort = 0, int marketPort = 0)
        {
            HttpPort = httpPort == 0 ? FreePort() : httpPort;
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(OnContext, null);
            LivePort = StartLinks(livePort, OnLivePacket, OnLiveClosed);
            MarketPort = StartLinks(marketPort, OnMarketPacket, link => { });
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            if (listener != null) listener.Close();
            foreach (var tcpListener in tcpListeners) tcpListener.Stop();
        }

        private void On(int cmd, Func<JsonNode, Session, JsonObject> handler, bool isPublic = false)
        {
            commands[cmd] = handler;
            if (isPublic) publicCommands.Add(cmd);
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }
            string reply;
            if (context.Request.HttpMethod == "GET")
            {
                // 更新服务器：只有更新清单
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/update/update_c.xml" ? 200 : 404;
                reply = context.Response.StatusCode == 200 ? UpdateManifest : "";
                context.Response.ContentType = "text/xml; charset=utf-8";
            }
            else
            {
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    reply = Handle(reader.ReadToEnd()).ToJsonString();
                }
                context.Response.ContentType = "application/json; charset=utf-8";
            }
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// 处理一次表单请求
        /// </summary>
        public JsonObject Handle(string formBody)
        {
            var form = HttpUtility.ParseQueryString(formBody);
            int cmd;
            if (!int.TryParse(form["CMDId"], out cmd) || !commands.ContainsKey(cmd))
            {
                return Fail("未知的命令：" + form["CMDId"]);
            }
            Log(cmd + " " + form["JSon"]);
            lock (sync)
            {
                Session session;
                sessions.TryGetValue(form["Token"] ?? "", out session);
                if (session == null && !publicCommands.Contains(cmd))
                {
                    return Fail("请先登录。");
                }
                try
                {
                    return commands[cmd](JsonNode.Parse(string.IsNullOrEmpty(form["JSon"]) ? "null" : form["JSon"]), session);
                }
                catch (Exception ex)
                {
                    return Fail(ex.Message);
                }
            }
        }

        #region 响应

        public static JsonObject Fail(string des)
        {
            return new JsonObject { ["Code"] = 1, ["Des"] = des, ["Type"] = 0, ["Data"] = new JsonArray() };
        }

        /// <summary>
        /// ResponseResult / ResponseResult&lt;T&gt;
        /// </summary>
        public static JsonObject Ok(params JsonNode[] data)
        {
            var array = new JsonArray();
            foreach (var item in data) array.Add(item);
            return new JsonObject { ["Code"] = 0, ["Des"] = "", ["Type"] = 0, ["Data"] = array };
        }

        /// <summary>
        /// ResponseResultData&lt;T&gt;：按页返回
        /// </summary>
        public static JsonObject Page(JsonNode query, IList<JsonNode> all)
        {
            int size = Int(query, "pagesize", 10), index = Int(query, "pageindex", 1);
            var records = new JsonArray();
            for (int i = (index - 1) * size; i >= 0 && i < all.Count && i < index * size; i++)
            {
                records.Add(all[i].DeepClone());
            }
            return Ok(new JsonObject { ["count"] = all.Count, ["pageindex"] = index, ["pagesize"] = size, ["records"] = records });
        }

        /// <summary>
        /// ResponseResultDetailsData：flag小于0为失败
        /// </summary>
        public static JsonObject Details(int flag, string des, params JsonNode[] details)
        {
            var array = new JsonArray();
            foreach (var item in details) array.Add(item);
            return Ok(new JsonObject { ["flag"] = flag, ["des"] = des, ["details"] = array });
        }

        #endregion

        #region 读取请求

        public static int Int(JsonNode node, string key, int defaultValue = 0)
        {
            var value = node == null ? null : node[key];
            if (value == null) return defaultValue;
            int result;
            return int.TryParse(value.ToString(), out result) ? result : defaultValue;
        }

        public static string Str(JsonNode node, string key)
        {
            var value = node == null ? null : node[key];
            return value == null ? "" : value.ToString();
        }

        #endregion
    }
}
