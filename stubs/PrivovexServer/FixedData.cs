// Stand-in for the platform's fixed-data service (191xxx, 192xxx) and its update server: serves
// the stock list, stock types and menu items of the data file it ships, keeps each user's
// self-selected stocks, and serves the update manifest.
// Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        public static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

        private readonly JsonNode fixedData = JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "fixed-data.json")));

        /// <summary>
        /// 更新清单（update_c.xml）
        /// </summary>
        public string UpdateManifest { get; set; } = File.ReadAllText(Path.Combine(DataFolder, "update_c.xml"));

        /// <summary>
        /// 各用户的自选股
        /// </summary>
        public Dictionary<int, string> SelfSelections { get; } = new Dictionary<int, string>();

        private JsonObject List(string name)
        {
            return Ok(fixedData[name].AsArray().Select(n => n.DeepClone()).ToArray());
        }

        private void RegisterFixedDataCommands()
        {
            // 股票列表、证券类型、主菜单：时间戳之后的更新，0 为全部
            On(191020, (q, s) => List("stocks"), true);
            On(191023, (q, s) => List("stocktypes"), true);
            On(192010, (q, s) => List("menus"), true);

            // 自选股：以逗号分隔的代码串，按用户保存
            On(191010, (q, s) =>
            {
                SelfSelections[s.User.Id] = Str(q, "choiceitems");
                return Ok(new JsonObject { ["timestamp"] = Now() });
            });
            On(191011, (q, s) =>
            {
                string items;
                SelfSelections.TryGetValue(s.User.Id, out items);
                return Ok(new JsonObject { ["userid"] = s.User.Id, ["choiceitems"] = items ?? "", ["timestamp"] = Now().ToString() });
            });
        }
    }
}
