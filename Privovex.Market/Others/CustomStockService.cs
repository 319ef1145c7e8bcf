/*
 * Keeps the user's custom stock list in GlobalData and GroupStock in step with the server.
 * UpdateCustomedStocks edits both local lists first, then uploads the whole list as comma-joined
 * codes. LoadCustomedStocks replaces the local list with the server's list after login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privovex.DataApi.System;
using Privovex.DataHub.General;
using Privovex.DataHub.User;
using Privovex.Log4net;
using Privovex.Models.System;

namespace Privovex.Market.Others
{
    /// <summary>
    /// 自选股：本地列表与服务器上的自选股保持一致
    /// </summary>
    public static class CustomStockService
    {
        /// <summary>
        /// 添加或删除自选股，并保存到服务器
        /// </summary>
        public static bool UpdateCustomedStocks(List<string> stocks, bool isAdd = true)
        {
            var customedStocks = GlobalData.CustomedStocks;
            foreach (var code in stocks)
            {
                // Removing first keeps each code only once. Adding a code that is already present
                // moves it to the end, and with isAdd false the code is just dropped. Example: the
                // list A,B plus an added A gives B,A.
                customedStocks.Remove(code);
                if (isAdd)
                {
                    customedStocks.Add(code);
                }
            }
            GroupStock.GetInstance.UpdateCustomedStocks(stocks, isAdd);

            try
            {
                SystemServices.UpdateSelfSelections(new SelfSelectionsUpdation
                {
                    UserId = CurrentUser.GetInstance.UserId,
                    ChoiceItems = string.Join(",", customedStocks)
                });
                // When the upload fails, the local changes stay in place; the false return is the
                // only sign that the server copy differs.
                return true;
            }
            catch (Exception ex)
            {
                Log4NetLogger.GetInstance.Logger.Error("保存自选股时，发生错误：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 登录后从服务器取回自选股
        /// </summary>
        public static void LoadCustomedStocks()
        {
            var selections = SystemServices.DownloadSelfSelections(new Models.Other.UserIdInfo { UserId = CurrentUser.GetInstance.UserId });
            // A missing record or empty text gives an empty list; the text "A,B" gives two
            // entries.
            GlobalData.CustomedStocks = selections == null || string.IsNullOrEmpty(selections.ChoiceItems)
                ? new List<string>()
                : selections.ChoiceItems.Split(',').ToList();
            GroupStock.GetInstance.Dispose();
        }
    }
}
