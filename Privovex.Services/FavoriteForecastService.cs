/*
 * Tracks which trading forecasts the user has marked as favorites, as a list of ids in
 * GlobalData.FavoriteForecasts. Callers check membership by id, or update the list with a batch
 * that is merged in or removed and then assigned back to GlobalData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Privovex.DataHub.General;
using Privovex.Log4net;

namespace Privovex.Services
{
    public class FavoriteForecastService
    {
        /// <summary>
        /// 判断操盘建议是否已经收藏
        /// </summary>
        public static bool IsFavoriteForecastItem(int forecastId)
        {
            return GlobalData.FavoriteForecasts.Contains(forecastId);
        }

        /// <summary>
        /// 更新收藏操盘建议
        /// </summary>
        public static bool UpdateFavoriteForecasts(List<int> forecasts, bool isAdd = true)
        {
            var oldList = GlobalData.FavoriteForecasts;

            // Each id is added only if missing and removed only if present, so the list holds no
            // duplicates and removing an unknown id has no effect.
            if (isAdd)
            {
                foreach (var item in forecasts)
                {
                    if (!oldList.Contains(item))
                    {
                        oldList.Add(item);
                    }
                }
            }
            else
            {
                foreach (var item in forecasts)
                {
                    if (oldList.Contains(item))
                    {
                        oldList.Remove(item);
                    }
                }
            }

            try
            {
                // If this assignment throws, the message is logged and shown in a dialog, and
                // false tells the caller the update failed.
                GlobalData.FavoriteForecasts = oldList;
                return true;
            }
            catch (Exception ex)
            {
                var error = "更新收藏的操盘建议时，发生错误：" + ex.Message;
                Log4NetLogger.GetInstance.Logger.Error(error);
                MessageBox.Show(error);
                return false;
            }
        }
    }
}
