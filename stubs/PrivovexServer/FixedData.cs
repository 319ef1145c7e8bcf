// Stand-in for the platform's fixed-data service (191xxx, 192xxx) and its update server: serves
// the stock list, stock types and menu items of the data file it ships, and the update manifest.
// Not the real server.
using System;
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
        }
    }
}
