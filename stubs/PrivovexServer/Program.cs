// Stand-in for the platform's servers (HTTP API, live and market servers); not the real server.
using System;

namespace PrivovexServer
{
    public static class Program
    {
        /// <summary>
        /// 参数：HTTP端口 [直播端口] [行情端口]，默认 18080 18081 18082
        /// </summary>
        public static void Main(string[] args)
        {
            int httpPort = args.Length > 0 ? int.Parse(args[0]) : 18080;
            int livePort = args.Length > 1 ? int.Parse(args[1]) : httpPort + 1;
            int marketPort = args.Length > 2 ? int.Parse(args[2]) : httpPort + 2;
            var server = new ApiServer();
            server.Log = Console.WriteLine;
            server.Start(httpPort, livePort, marketPort);
            Console.WriteLine("PrivovexServer: " + server.Url);
            Console.WriteLine("Ctrl+C 退出");
            new System.Threading.ManualResetEvent(false).WaitOne();
        }
    }
}
