// Stand-in for the FSLib.App.SimpleUpdater update component, which is not served: it only reads
// the update manifest and reports whether it names a newer version than the running program's.
// It downloads and installs nothing.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Reflection;
using System.Xml.Linq;

namespace FSLib.App.SimpleUpdater
{
    public static class Updater
    {
        /// <summary>
        /// 读取更新清单（&lt;update version="x.y.z.w" /&gt;），清单版本高于程序版本时报告并返回 true
        /// </summary>
        /// <param name="urlTemplate">更新地址，{0} 处为清单文件名</param>
        /// <param name="manifestName">清单文件名</param>
        public static bool CheckUpdateSimple(string urlTemplate, string manifestName)
        {
            var url = string.Format(urlTemplate, manifestName).Replace('\\', '/');
            string manifest;
            using (var client = new HttpClient())
            {
                manifest = client.GetStringAsync(url).GetAwaiter().GetResult();
            }

            var latest = new Version((string)XDocument.Parse(manifest).Root.Attribute("version"));
            var current = Assembly.GetEntryAssembly().GetName().Version;
            if (latest <= current)
            {
                return false;
            }

            Trace.TraceInformation("发现新版本 {0}，当前版本 {1}。", latest, current);
            return true;
        }
    }
}
