/*
 * Starts one ApiServer for the whole test process and points the client's appSettings at it. Every
 * test therefore shares one server, and test parallelization is disabled for the assembly.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Privovex.Client;
using PrivovexServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Privovex.Tests
{
    /// <summary>
    /// 进程内启动的服务器替身；VersionConfig_API 经临时配置文件指向它
    /// </summary>
    public static class StandIn
    {
        /// <summary>
        /// Set once in Start; tests seed data and read accounts through it directly.
        /// </summary>
        public static ApiServer Server { get; private set; }

        /// <summary>
        /// 在任何测试读取 ApiDefines 之前启动
        /// </summary>
        [ModuleInitializer]
        public static void Start()
        {
            Server = new ApiServer();
            Server.Start();
            // The file name includes the server's HTTP port, so runs on different ports write
            // different files.
            var config = Path.Combine(Path.GetTempPath(), "Privovex.Tests." + Server.HttpPort + ".config");
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"VersionConfig_API\" value=\"" + Server.Url + "\" /></appSettings></configuration>");
            // From here on the AppDomain reads its appSettings, including VersionConfig_API, from
            // the written file.
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", config);
        }

        /// <summary>
        /// 如程序启动时一样，从服务器列表取接口地址
        /// </summary>
        public static ApiServer Connect()
        {
            // Every test may call this; it reloads the server list each time.
            ClientStartup.LoadServerList();
            return Server;
        }
    }
}
