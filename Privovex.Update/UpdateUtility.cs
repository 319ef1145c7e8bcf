/*
 * Fetches the update server address from the global server list and starts a SimpleUpdater check
 * against an XML manifest there, logging a fixed error message if anything throws.
 */
using FSLib.App.SimpleUpdater;
using Privovex.DataHub.General;
using Privovex.Log4net;
using Privovex.Models;
using log4net;

namespace Privovex.Update
{
    public class UpdateUtility
    {
        public void CheckForUpdate()
        {
            try
            {
                var updateServer = GlobalData.ServerList[GlobalDefines.ServerType.Update];
                // A backslash and a {0} placeholder are appended to the server address, and the
                // manifest name is passed as a separate argument.
                Updater.CheckUpdateSimple(updateServer + "\\{0}", "update_c.xml");
            }
            catch (System.Exception)
            {
                Log4NetLogger.GetInstance.Logger.Error("更新程序时，发生错误。");
            }

        }
    }
}
