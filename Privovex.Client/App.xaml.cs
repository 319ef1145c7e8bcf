/*
 * Startup order: configure log4net from the config file next to the executable, load the server
 * list and system data, then check for updates and show the login window. If loading fails, the
 * error is logged and shown, and the application shuts down before any window opens.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using log4net;
using log4net.Config;
using Privovex.Client.Views;
using Privovex.Log4net;
using Privovex.Update;

namespace Privovex.Client
{
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()),
                new FileInfo(Path.Combine(AppContext.BaseDirectory, "log4net.config")));
            try
            {
                ClientStartup.LoadServerList();
                ClientStartup.LoadSystemData();
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("连接服务器时，发生错误：" + ex.Message);
                MessageBox.Show("连接服务器失败：" + ex.Message);
                // The return keeps the update check and login window from starting after shutdown
                // has begun.
                Shutdown();
                return;
            }

            new UpdateUtility().CheckForUpdate();
            new LoginWindow().Show();
        }
    }
}
